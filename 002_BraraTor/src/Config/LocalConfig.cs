/*
 * Keeps app settings in a string-keyed dictionary that is persisted as JSON in a private file
 * named local.config, reached through one lazily created shared instance. The first read or write
 * loads the file into the in-memory cache. Each write through the indexer saves the whole cache
 * back, unless an edit session is open. BeingEdit opens that session, and disposing its handle
 * calls EndEdit, which saves once and clears the flag. The typed properties go through the
 * indexer, and most of them map a missing key to a default or to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Utils;
using BraraTor.Logging;
using XLabs.Ioc;

namespace BraraTor.Config {
    /// <summary>
    /// Note: setting and getting properties on medium reactivity (frequently),
    /// executes I/O operation every-time. Therefore, if the intention is to
    /// update multiple properties all together, use following mechanism: 
    /// 
    /// using(LocalConfig.Current.BeingEdit()) {
    ///     LocalConfig.Current["field1"] = "";
    ///     LocalConfig.Current["field2"] = "";
    /// }
    /// 
    /// This ensures that only a single I/O occurs.
    /// </summary>
    public class LocalConfig {
        // Logger instance
        private static Logger log = Logger.GetInstance("LocalConfig");

        // Mutex for file editing
        private static object mutex = new object();

        // Static instance of this singleton-like class
        private static LocalConfig instance;

        // Local copy of the configuration
        private Dictionary<string, object> configCache;

        // Is object currently moved to an editing mode
        private bool processing;

        // Prevent saving per update
        private class EditHandle : IDisposable {
            private LocalConfig instance;

            public EditHandle(LocalConfig instance) {
                this.instance = instance;
            }

            /// <summary>
            /// Ends the session that BeingEdit started with a single save. The finally clears
            /// processing even if EndEdit faults, so a later BeingEdit is not refused.
            /// </summary>
            public async void Dispose() {
                try {
                    await instance.EndEdit();
                } finally {
                    instance.processing = false;
                }
            }
        }

        /// <summary>
        /// The instance is created on first access under the lock, so concurrent callers share one
        /// instance. C# locks are reentrant, so code that already holds mutex, as Clear does, can
        /// call this without deadlocking.
        /// </summary>
        public static LocalConfig Current {
            get {
                lock (mutex) {
                    if (instance == null) {
                        instance = new LocalConfig();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Forgets every value, in memory and in the file.
        /// </summary>
        public static void Clear() {
            lock (mutex) {
                // Replaces the cache and saves it right away, even while an edit session is open.
                Current.configCache = new Dictionary<string, object>();
                Current.saveFile();
            }
        }

        /// <summary>
        /// Only one session can be open at a time, so a second call before the handle is disposed
        /// throws InvalidOperationException. While processing is true, setField updates only the
        /// cache and leaves the file alone.
        /// </summary>
        public IDisposable BeingEdit() {
            lock (mutex) {
                if (!processing) {
                    processing = true; 
                    return new EditHandle(this);
                } else {
                    throw new InvalidOperationException("Already processing");
                }
            }
        }
        public async Task EndEdit() {
            // Saves on a thread-pool thread so the caller does not block on file I/O. The flag is
            // cleared inside the same lock as the save.
            await Task.Run(()=>{
                lock(mutex){
                    saveFile();
                    processing = false;
                }
            });
        }

        public string appId {
            get => (string)this["appId"];
            set => this["appId"] = value;
        }
        public int SchemaVersion {
            // Convert.ToInt32 accepts any boxed numeric type, so a boxed long 3 gives 3, while an
            // (int) cast would only unbox an int. A missing key gives 0.
            get => Convert.ToInt32(Current["SchemaVersion"] ?? 0);
            set => this["SchemaVersion"] = value;
        }

        public DateTime FormUpgradeTimestamp {
            // A missing key reads as null, and the ?? turns it into DateTime.MinValue, so an
            // absent timestamp compares as earlier than any real one.
            get => ((DateTime?)this["FormUpgradeTimestamp"]) ?? DateTime.MinValue;
            set => this["FormUpgradeTimestamp"] = value;
        }

        public DateTime ForcePageUpdateTimestamp {
            get => ((DateTime?)this["ForcePageUpdateTimestamp"]) ?? DateTime.MinValue;
            set => this["ForcePageUpdateTimestamp"] = value;
        }

        public bool AutoUpdateEnabled {
            get => (bool)(this["AutoUpdateEnabled"] ?? false);
            set => this["AutoUpdateEnabled"] = value;
        }

        public DateTime MetadataUpdateTimestamp {
            get => ((DateTime?)this["MetadataUpdateTimestamp"]) ?? DateTime.MinValue;
            set => this["MetadataUpdateTimestamp"] = value;
        }
        public bool MetadataUpdated {
            // A missing key reads as false, like AutoUpdateEnabled.
            get => (bool)(this["MetadataUpdated"] ?? false);
            set => this["MetadataUpdated"] = value;
        }
        public DateTime EntitiesUpdateTimestamp {
            get => ((DateTime?)this["EntitiesUpdateTimestamp"]) ?? DateTime.MinValue;
            set => this["EntitiesUpdateTimestamp"] = value;
        }
        public bool EntitiesUpdated {
            // Unlike AutoUpdateEnabled, no default is applied here, and the stored value is
            // unboxed straight to bool.
            get => (bool)this["EntitiesUpdated"];
            set => this["EntitiesUpdated"] = value;
        }
        public DateTime PagesUpdateTimestamp {
            get => ((DateTime?)this["PagesUpdateTimestamp"]) ?? DateTime.MinValue;
            set => this["PagesUpdateTimestamp"] = value;
        }
        public bool PagesUpdated {
            get => (bool)this["PagesUpdated"];
            set => this["PagesUpdated"] = value;
        }
        public DateTime AssetsUpdateTimestamp {
            get => ((DateTime?)this["AssetsUpdateTimestamp"]) ?? DateTime.MinValue;
            set => this["AssetsUpdateTimestamp"] = value;
        }
        public bool AssetsUpdated {
            get => (bool)this["AssetsUpdated"];
            set => this["AssetsUpdated"] = value;
        }
        public DateTime NotificationsUpdateTimestamp {
            get => ((DateTime?)this["NotificationsUpdateTimestamp"]) ?? DateTime.MinValue;
            set => this["NotificationsUpdateTimestamp"] = value;
        }
        public bool NotificationsUpdated {
            get => (bool)this["NotificationsUpdated"];
            set => this["NotificationsUpdated"] = value;
        }
        public DateTime? NotificationFetchTimestamp {
            // A missing key gives a value one year before the current local time, worked out again
            // on each read.
            get => ((DateTime?) this["NotificationFetchTimestamp"]) ?? DateTime.Now.AddYears(-1);
            set => this["NotificationFetchTimestamp"] = value;
        }
        public string appCode 
        { 
            get=>(string)this["appCode"]; 
            set => this["appCode"] = value; 
        }
        public DateTime? LastServerPing { 
            get { return (DateTime?)this["LastServerPing"]; } 
            set { this["LastServerPing"] = value; } 
        }

        public string ForceUpdateRequired { 
            get { return (string)this["ForceUpdateRequired"]; } 
            set { this["ForceUpdateRequired"] = value; } 
        }

        public List<string> varDataList { 
            get { return (List<string>)this["varDataList"]; } 
            set { this["varDataList"] = value; } 
        }

        public string PushToken {
            get => (string) this["PushToken"];
            set => this["PushToken"] = value;
        }

        public bool ShouldUpdateServerToken {
            // The bool? cast lets a missing key fall back to false.
            get { return ((bool?)this["ShouldUpdateServerToken"]) ?? false; }
            set { this["ShouldUpdateServerToken"] = value; }
        }


        /// <summary>
        /// Every typed property reads and writes through this indexer. A set made outside an edit
        /// session rewrites the whole file.
        /// </summary>
        public object this[string index] {
            get => getField(index);
            set => setField(index, value);
        }
            
        
        /// <summary>
        /// This method lazy loads the local configuration file into the app
        /// </summary>
        /// <returns>Returns the configuration value, or null, if it doesn't exist</returns>
        /// <param name="field">Field.</param>
        private object getField(string field){
            // Loads lazily on first access. After loadFile the cache is never null, so later calls
            // skip the file.
            if(configCache==null) loadFile();

            if(configCache!=null && configCache.ContainsKey(field)){
                return this.configCache[field];
            }
            // A missing key returns null, which most typed properties turn into their defaults.
            return null;
        }

        private void setField(string field, object value){
            // Loading first keeps the values already in the file from being lost when the whole
            // cache is saved below.
            if(configCache==null) loadFile();
            
            lock (mutex) {
                if(configCache!=null){
                    configCache[field] = value;
                }
                // Inside an edit session the save waits for EndEdit.
                if (!processing) {
                    saveFile();
                }
            }
        }


        private void loadFile(){
            try {
                lock (mutex) {
                    // Retrieve the config file from disk
                    using (Stream configFile = Resolver.Resolve<IFileSystem>().OpenRead("local.config", isPublic: false)) {
                        // Does the file even exist
                        if (configFile != null) {

                            // Read the file
                            using (StreamReader reader = new StreamReader(configFile)) {
                                string json = reader.ReadToEnd();

                                // Deserialize it
                                configCache = DOUtils.DeserializeJSON<Dictionary<string, object>>(json);

                            }
                        }
                    }
                }
            } catch (Exception e) {
                // Any open, read or parse failure is logged and swallowed, and the cache then
                // falls back to an empty dictionary below.
                log.warn("Failed to load local.config, falling back to creating one", e);
            }

            // This also covers a missing file, which gives a null stream, and JSON that
            // deserializes to null, so the cache is always a dictionary afterwards.
            if (configCache == null) {
                configCache = new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// Writes the whole cache as one JSON document. Failures are logged and swallowed, so the
        /// in-memory value stays set even when the file is not updated.
        /// </summary>
        private void saveFile() {
            try {
                lock (mutex) {
                    // Retrieve the config file from disk
                    using (Stream configFile = Resolver.Resolve<IFileSystem>().OpenWrite("local.config", isPublic: false)) {
                        // Does the file even exist
                        if (configFile != null) {

                            // Write the file
                            using (StreamWriter writer = new StreamWriter(configFile)) {
                                // Convert file into JSON
                                string json = DOUtils.SerializeJSON(configCache);
                                // Serialize configCache into the output stream
                                writer.Write(json);
                                // Flushes before the writer and stream are disposed.
                                writer.Flush();
                            }
                        }
                    }
                }
            } catch (Exception e) {
                log.warn("Failed to save local.config", e);
            }
        }
    }
}
