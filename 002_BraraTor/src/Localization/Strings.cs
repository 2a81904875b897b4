/*
 * Gives typed access to localized text held in the embedded resources named
 * BraraTor.Localization.Strings. Strings creates one ResourceManager on first use and keeps it in
 * a static field. Each text property asks that manager for its fixed key in the culture stored by
 * Culture, which stays null until set, so by default lookups follow the calling thread's current
 * UI culture. StringsResources accepts any key at run time and takes the culture from the name
 * reported by the ILocale that the XLabs resolver returns, without reading Culture. Both paths
 * share the same manager, so a key resolves to the same entry either way.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using XLabs.Ioc;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace BraraTor.Localization
{
    /// <summary>
    /// Only the static members of this class are used. The debugger attribute makes debuggers step
    /// over these getters, so to trace a lookup, put the breakpoint where a property is read rather
    /// than inside it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]

	public class Strings {
		/// <summary>
		/// Null until ResourceManager is first read, then reused for every lookup. A
		/// ResourceManager caches the resource set of each culture it has loaded, so keeping one
		/// instance avoids reloading them.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		/// <summary>
		/// Culture passed to every property lookup; while it is null, ResourceManager.GetString
		/// uses the calling thread's CultureInfo.CurrentUICulture instead.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// Internal, so code outside this assembly cannot create instances; nothing here holds
		/// instance state, and callers use the static members directly.
		/// </summary>
		internal Strings() {
		}

		/// <summary>
		/// Advanced editor browsability may hide this from completion lists under some editor
		/// settings, but it stays public and is the same manager that StringsResources.GetString
		/// calls.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				// The first read creates the manager and stores it; every later read returns the
				// stored one.
				if (object.ReferenceEquals(resourceMan, null)) {
					// The base name must equal the namespace-qualified name of the embedded
					// resources in the assembly that defines Strings. If no matching resources
					// exist for the requested culture or any fallback, GetString throws
					// MissingManifestResourceException rather than returning null.
					resourceMan = new global::System.Resources.ResourceManager("BraraTor.Localization.Strings", typeof(Strings).GetTypeInfo().Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Static, so assigning it changes the culture for every later property read on all
		/// threads; StringsResources ignores it and uses the ILocale culture instead.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			// Example: after Culture is set to new CultureInfo("de-DE"), a property looks in
			// de-DE, then de, then the neutral resources, and returns null only if none of them
			// contains the key. Assigning null restores the current UI culture.
			set {
				resourceCulture = value;
			}
		}

		/// <summary>
		/// Every property passes its key as a literal. The manager's lookups are case-sensitive
		/// unless IgnoreCase is set, so the key must match the entry name exactly, and renaming a
		/// property does not rename the key it reads.
		/// </summary>
		public static string app_loaded {
			get {
				// There is no caching per property: each read calls GetString again, so a Culture
				// change applies on the next read, and an absent key yields null rather than an
				// exception.
				return ResourceManager.GetString("app_loaded", resourceCulture);
			}
		}

		public static string appstart_message {
			get {
				return ResourceManager.GetString("appstart_message", resourceCulture);
			}
		}

		public static string appstart_message_nologin {
			get {
				return ResourceManager.GetString("appstart_message_nologin", resourceCulture);
			}
		}

		public static string asset_download_fail {
			get {
				return ResourceManager.GetString("asset_download_fail", resourceCulture);
			}
		}

		public static string authentication_error {
			get {
				return ResourceManager.GetString("authentication_error", resourceCulture);
			}
		}

		public static string contact_save_fail {
			get {
				return ResourceManager.GetString("contact_save_fail", resourceCulture);
			}
		}

		public static string contact_save_success {
			get {
				return ResourceManager.GetString("contact_save_success", resourceCulture);
			}
		}

		public static string contact_save_title {
			get {
				return ResourceManager.GetString("contact_save_title", resourceCulture);
			}
		}

		public static string download_fail {
			get {
				return ResourceManager.GetString("download_fail", resourceCulture);
			}
		}

		public static string file_upload_unsupported_filetype_message {
			get {
				return ResourceManager.GetString("file_upload_unsupported_filetype_message", resourceCulture);
			}
		}

		public static string file_upload_unsupported_filetype_title {
			get {
				return ResourceManager.GetString("file_upload_unsupported_filetype_title", resourceCulture);
			}
		}

		/// <summary>
		/// Unlike most keys here, this one is camel-cased; it is looked up exactly as written, so
		/// fileuploaderlimitmessage or file_uploader_limit_message would not find it.
		/// </summary>
		public static string fileUploaderLimitMessage {
			get {
				return ResourceManager.GetString("fileUploaderLimitMessage", resourceCulture);
			}
		}

		public static string fileUploaderLimitTitle {
			get {
				return ResourceManager.GetString("fileUploaderLimitTitle", resourceCulture);
			}
		}

		public static string form_submit_message {
			get {
				return ResourceManager.GetString("form_submit_message", resourceCulture);
			}
		}

		public static string form_submit_ok {
			get {
				return ResourceManager.GetString("form_submit_ok", resourceCulture);
			}
		}

		public static string form_submit_title {
			get {
				return ResourceManager.GetString("form_submit_title", resourceCulture);
			}
		}

		public static string go_back {
			get {
				return ResourceManager.GetString("go_back", resourceCulture);
			}
		}

		public static string invalid_app_code {
			get {
				return ResourceManager.GetString("invalid_app_code", resourceCulture);
			}
		}

		public static string invalid_device {
			get {
				return ResourceManager.GetString("invalid_device", resourceCulture);
			}
		}

		public static string invalid_device_id {
			get {
				return ResourceManager.GetString("invalid_device_id", resourceCulture);
			}
		}

		public static string large_update_warning {
			get {
				return ResourceManager.GetString("large_update_warning", resourceCulture);
			}
		}

		/// <summary>
		/// The loader_ and progress_ prefixes only group keys by name; lookups match whole names,
		/// so a prefix is never searched on its own.
		/// </summary>
		public static string loader_changepassword {
			get {
				return ResourceManager.GetString("loader_changepassword", resourceCulture);
			}
		}

		public static string loader_downloadservice {
			get {
				return ResourceManager.GetString("loader_downloadservice", resourceCulture);
			}
		}

		public static string loader_emailpdf {
			get {
				return ResourceManager.GetString("loader_emailpdf", resourceCulture);
			}
		}

		public static string loader_forgotpassword {
			get {
				return ResourceManager.GetString("loader_forgotpassword", resourceCulture);
			}
		}

		public static string loader_getdata {
			get {
				return ResourceManager.GetString("loader_getdata", resourceCulture);
			}
		}

		public static string loader_logoutwait_msg {
			get {
				return ResourceManager.GetString("loader_logoutwait_msg", resourceCulture);
			}
		}

		public static string loader_logoutwait_title {
			get {
				return ResourceManager.GetString("loader_logoutwait_title", resourceCulture);
			}
		}

		public static string loader_register {
			get {
				return ResourceManager.GetString("loader_register", resourceCulture);
			}
		}

		public static string loader_submitdata {
			get {
				return ResourceManager.GetString("loader_submitdata", resourceCulture);
			}
		}

		public static string loader_submitlogin {
			get {
				return ResourceManager.GetString("loader_submitlogin", resourceCulture);
			}
		}

		public static string loader_uploadservice {
			get {
				return ResourceManager.GetString("loader_uploadservice", resourceCulture);
			}
		}

		public static string loading_app {
			get {
				return ResourceManager.GetString("loading_app", resourceCulture);
			}
		}

		public static string login {
			get {
				return ResourceManager.GetString("login", resourceCulture);
			}
		}

		/// <summary>
		/// The capital D in message_clearData is part of the key; while lookups are case-sensitive,
		/// changing its case breaks the lookup.
		/// </summary>
		public static string message_clearData {
			get {
				return ResourceManager.GetString("message_clearData", resourceCulture);
			}
		}

		public static string message_switchApp {
			get {
				return ResourceManager.GetString("message_switchApp", resourceCulture);
			}
		}

		public static string metadata_download_fail {
			get {
				return ResourceManager.GetString("metadata_download_fail", resourceCulture);
			}
		}

		public static string msg_connection_lost {
			get {
				return ResourceManager.GetString("msg_connection_lost", resourceCulture);
			}
		}

		public static string network_error_detail {
			get {
				return ResourceManager.GetString("network_error_detail", resourceCulture);
			}
		}

		public static string network_error_title {
			get {
				return ResourceManager.GetString("network_error_title", resourceCulture);
			}
		}

		public static string next {
			get {
				return ResourceManager.GetString("next", resourceCulture);
			}
		}

		public static string no_app_data {
			get {
				return ResourceManager.GetString("no_app_data", resourceCulture);
			}
		}

		public static string no_connection {
			get {
				return ResourceManager.GetString("no_connection", resourceCulture);
			}
		}

		public static string no_connection_login {
			get {
				return ResourceManager.GetString("no_connection_login", resourceCulture);
			}
		}

		public static string no_connection_pageload {
			get {
				return ResourceManager.GetString("no_connection_pageload", resourceCulture);
			}
		}

		/// <summary>
		/// Likewise, the capital P in no_connection_resetPassword must stay as written for the
		/// entry to be found.
		/// </summary>
		public static string no_connection_resetPassword {
			get {
				return ResourceManager.GetString("no_connection_resetPassword", resourceCulture);
			}
		}

		public static string no_connection_updateprofile {
			get {
				return ResourceManager.GetString("no_connection_updateprofile", resourceCulture);
			}
		}

		public static string notification_download_fail {
			get {
				return ResourceManager.GetString("notification_download_fail", resourceCulture);
			}
		}

		public static string page_metadata_download_fail {
			get {
				return ResourceManager.GetString("page_metadata_download_fail", resourceCulture);
			}
		}

		public static string password {
			get {
				return ResourceManager.GetString("password", resourceCulture);
			}
		}

		public static string pending_cancel {
			get {
				return ResourceManager.GetString("pending_cancel", resourceCulture);
			}
		}

		public static string pending_edit {
			get {
				return ResourceManager.GetString("pending_edit", resourceCulture);
			}
		}

		public static string pending_editasdraft {
			get {
				return ResourceManager.GetString("pending_editasdraft", resourceCulture);
			}
		}

		public static string pending_queue {
			get {
				return ResourceManager.GetString("pending_queue", resourceCulture);
			}
		}

		public static string pending_send {
			get {
				return ResourceManager.GetString("pending_send", resourceCulture);
			}
		}

		public static string pending_title {
			get {
				return ResourceManager.GetString("pending_title", resourceCulture);
			}
		}

		public static string progress_done {
			get {
				return ResourceManager.GetString("progress_done", resourceCulture);
			}
		}

		public static string progress_fetching_data {
			get {
				return ResourceManager.GetString("progress_fetching_data", resourceCulture);
			}
		}

		public static string progress_finishing {
			get {
				return ResourceManager.GetString("progress_finishing", resourceCulture);
			}
		}

		public static string progress_init {
			get {
				return ResourceManager.GetString("progress_init", resourceCulture);
			}
		}

		public static string progress_launching {
			get {
				return ResourceManager.GetString("progress_launching", resourceCulture);
			}
		}

		public static string progress_loading_assets {
			get {
				return ResourceManager.GetString("progress_loading_assets", resourceCulture);
			}
		}

		public static string progress_loading_data {
			get {
				return ResourceManager.GetString("progress_loading_data", resourceCulture);
			}
		}

		/// <summary>
		/// progress_loading_data and progress_loading_data_for are separate entries; editing or
		/// removing one leaves the other unchanged.
		/// </summary>
		public static string progress_loading_data_for {
			get {
				return ResourceManager.GetString("progress_loading_data_for", resourceCulture);
			}
		}

		public static string progress_loading_metadata {
			get {
				return ResourceManager.GetString("progress_loading_metadata", resourceCulture);
			}
		}

		public static string progress_loading_notifications {
			get {
				return ResourceManager.GetString("progress_loading_notifications", resourceCulture);
			}
		}

		public static string progress_loading_pages {
			get {
				return ResourceManager.GetString("progress_loading_pages", resourceCulture);
			}
		}

		public static string progress_loading_tasks {
			get {
				return ResourceManager.GetString("progress_loading_tasks", resourceCulture);
			}
		}

		public static string progress_processing_metadata {
			get {
				return ResourceManager.GetString("progress_processing_metadata", resourceCulture);
			}
		}

		public static string progress_syncing {
			get {
				return ResourceManager.GetString("progress_syncing", resourceCulture);
			}
		}

		public static string repeater_remove_item_message {
			get {
				return ResourceManager.GetString("repeater_remove_item_message", resourceCulture);
			}
		}

		public static string retry {
			get {
				return ResourceManager.GetString("retry", resourceCulture);
			}
		}

		public static string server_error_detail {
			get {
				return ResourceManager.GetString("server_error_detail", resourceCulture);
			}
		}

		public static string server_error_title {
			get {
				return ResourceManager.GetString("server_error_title", resourceCulture);
			}
		}

		public static string sync_now {
			get {
				return ResourceManager.GetString("sync_now", resourceCulture);
			}
		}

		/// <summary>
		/// A short key such as title is distinct from form_submit_title and contact_save_title; no
		/// suffix or partial match takes place.
		/// </summary>
		public static string title {
			get {
				return ResourceManager.GetString("title", resourceCulture);
			}
		}

		public static string update_error {
			get {
				return ResourceManager.GetString("update_error", resourceCulture);
			}
		}

		public static string update_init {
			get {
				return ResourceManager.GetString("update_init", resourceCulture);
			}
		}

		public static string upload_fail {
			get {
				return ResourceManager.GetString("upload_fail", resourceCulture);
			}
		}

		public static string upload_success {
			get {
				return ResourceManager.GetString("upload_success", resourceCulture);
			}
		}

		public static string username {
			get {
				return ResourceManager.GetString("username", resourceCulture);
			}
		}

		public static string welcome {
			get {
				return ResourceManager.GetString("welcome", resourceCulture);
			}
		}
	}


    /// <summary>
    /// Looks up keys chosen at run time, for callers that hold a key string instead of a typed
    /// property; the culture comes from ILocale on each call.
    /// </summary>
    public class StringsResources
    {
        /// <summary>
        /// Example: when ILocale reports "fr-FR", GetString("retry") searches fr-FR, then fr, then
        /// the neutral resources, and returns null if none of them holds retry.
        /// </summary>
        public static string GetString(string key)
        {
            // Resolved on every call, so a language change reported by ILocale applies to the next
            // lookup without any other reset.
            String lang = Resolver.Resolve<ILocale>().GetCurrent();
            
            // A new CultureInfo is built from the reported name on each call. A name the runtime
            // does not recognise can make that constructor throw CultureNotFoundException before
            // the lookup starts. The manager itself is created on demand through
            // Strings.ResourceManager.
            return BraraTor.Localization.Strings.ResourceManager.GetString(key, new System.Globalization.CultureInfo(lang));
        }
    }
}
