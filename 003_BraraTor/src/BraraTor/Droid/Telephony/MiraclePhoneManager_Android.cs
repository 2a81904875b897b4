/*
 * Connects shared code to the phone's dialer, messaging, email, maps, browser and contacts. Most
 * actions build an intent, start it and return an already-completed task, so the task says nothing
 * about whether the user finished the action. SaveContact is the only awaiting method: it waits
 * for the contacts permission, writes one contact in a single content-provider batch, and reports
 * the outcome with a toast rather than through the task.
 */
using Android.Content;
using Android.Net;
using BraraTor.Localization;
using BraraTor.Platform;
using BraraTor.Telephony;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraraTor.Droid.Telephony
{
    public class MiraclePhoneManager_Android: IMiraclePhoneManager
    {
        /// <summary>
        /// ActionView with a tel: URI opens the dialer with the number filled in; the user still
        /// places the call.
        /// </summary>
        public Task CallNumber(string number)
        {
            var uri = Android.Net.Uri.Parse("tel:" + number);
            var intent = new Intent(Intent.ActionView, uri);
            global::Xamarin.Forms.Forms.Context.StartActivity(intent);
            return Task.CompletedTask;
        }


        /// <summary>
        /// Does nothing and shows no toast when permission is denied. The dictionary must hold the
        /// keys Name, LastName, Work, Mobile and Email, since its indexer throws for a missing key;
        /// a null value only skips that field.
        /// </summary>
        public async Task SaveContact(Dictionary<string, Object> contactInfo)
        {
            if (await DevicePermissionManager.getInstance().GetPermissionAsync(Permission.Contacts, "Need Contacts Permission", "Please enable contacts permission"))
            {
                var operations = new List<Android.Content.ContentProviderOperation>();

                // A null account type and name store the contact on the device without a sync
                // account. This insert must stay first, because every later row refers back to its
                // result at index 0 for raw_contact_id.
                var raw = Android.Content.ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.RawContacts.ContentUri);
                raw.WithValue("account_type", null);
                raw.WithValue("account_name", null);
                operations.Add(raw.Build());

                var name = Android.Content.ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                name.WithValueBackReference("raw_contact_id", 0);
                name.WithValue("mimetype", "vnd.android.cursor.item/name");
                // In the name row, data2 is the given name and data3 the family name.
                if (contactInfo["Name"] != null)
                {
                    name.WithValue("data2", contactInfo["Name"].ToString()); // Name
                }

                if (contactInfo["LastName"] != null)
                {
                    name.WithValue("data3", contactInfo["LastName"].ToString());
                }

                operations.Add(name.Build());


                if (contactInfo["Work"] != null)
                {
                    var work = Android.Content.ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                    work.WithValueBackReference("raw_contact_id", 0);
                    work.WithValue("mimetype", "vnd.android.cursor.item/phone_v2");
                    work.WithValue("data1", contactInfo["Work"].ToString());
                    // Type 0 is the custom type, which makes data3 the label shown, here Work.
                    work.WithValue("data2", 0);
                    work.WithValue("data3", "Work");
                    operations.Add(work.Build());
                }

                if (contactInfo["Mobile"] != null)
                {
                    var mobile = Android.Content.ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                    mobile.WithValueBackReference("raw_contact_id", 0);
                    mobile.WithValue("mimetype", "vnd.android.cursor.item/phone_v2");
                    mobile.WithValue("data1", contactInfo["Mobile"].ToString()); // MOBILE Number
                    mobile.WithValue("data2", 0);
                    mobile.WithValue("data3", "Mobile");
                    operations.Add(mobile.Build());    
                }
                if (contactInfo["Email"] != null)
                {
                    var email = Android.Content.ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                    email.WithValueBackReference("raw_contact_id", 0);
                    email.WithValue("mimetype", "vnd.android.cursor.item/email_v2");
                    email.WithValue("data1", contactInfo["Email"].ToString());
                    email.WithValue("data2", 0);
                    email.WithValue("data3", "Email");
                    operations.Add(email.Build());
                }

                var context = global::Xamarin.Forms.Forms.Context;
                try
                {
                    // The batch applies the rows in order. Errors caught here only reach the
                    // console and a failure toast, so the returned task does not fault for them.
                    var cpr = context.ContentResolver.ApplyBatch(Android.Provider.ContactsContract.Authority, operations);
                    Android.Widget.Toast.MakeText(context, Strings.contact_save_success, Android.Widget.ToastLength.Short).Show();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                    Android.Widget.Toast.MakeText(context, Strings.contact_save_fail, Android.Widget.ToastLength.Short).Show();
                }
            }
        }

        public Task SendEmail(string email)
        {
            // The message/rfc822 type asks for apps that handle email messages; the address goes
            // in ExtraEmail as a one-element array.
            var intent = new Intent(Intent.ActionSend);
            intent.PutExtra(Intent.ExtraEmail, new[] { email });
            intent.SetType("message/rfc822");
            global::Xamarin.Forms.Forms.Context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public Task TextNumber(string number)
        {
            // smsto: with ActionSendto opens a message composer addressed to the number.
            var uri = Android.Net.Uri.Parse("smsto:" + number);
            var intent = new Intent(Intent.ActionSendto, uri);
            global::Xamarin.Forms.Forms.Context.StartActivity(intent);
            return Task.CompletedTask;
        }


        /// <summary>
        /// Builds a geo:lat,long URI from the two strings as given, e.g. "geo:48.2,16.4". NewTask
        /// is needed because the activity is started from the application context rather than an
        /// activity. The intent is pinned to one package and started only if that package can
        /// handle it; otherwise nothing happens and the task still completes.
        /// </summary>
        public Task NavigateMap(string title, string strLat, string strLong)
        {
            var uri = Android.Net.Uri.Parse("geo:" + strLat + "," + strLong);

            Intent fallbackIntent = new Intent(Intent.ActionView, uri);
            fallbackIntent.AddFlags(ActivityFlags.NewTask);
             fallbackIntent.SetPackage("com.google.android.apps.maps");
            // if we have it, start it
            if (fallbackIntent.ResolveActivity(Android.App.Application.Context.PackageManager) != null)
                Android.App.Application.Context.StartActivity(fallbackIntent);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Parse does no validation, and a URL that no app can handle makes StartActivity throw.
        /// </summary>
        public Task NavigateUrl(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            global::Xamarin.Forms.Forms.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
