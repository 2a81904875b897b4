// Stands in for the MMP service: its state. Read once from the data folder (plain JSON, into the
// client's own contract classes where one exists) and then kept in memory; every answer of the
// service and of the HTTP endpoints is computed from it. With a state folder, it is read from there
// when that holds a saved state, and written back there (Save) after each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraraTor.Data.Models;
using BraraTor.MMPServiceClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace MMPServer
{
    public class MMPUser
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Department { get; set; }
        public string Position { get; set; }
        public List<string> Roles { get; set; } = new List<string>();
    }

    public class MMPMail
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class MMPStore
    {
        /// <summary>
        /// Every read and change of the state below holds this lock.
        /// </summary>
        public readonly object Sync = new object();

        public AppMetaData App { get; private set; }
        public List<MMPUser> Users { get; private set; }
        /// <summary>
        /// The records of each entity by its ID; a record maps field names to values.
        /// </summary>
        public Dictionary<int, List<Dictionary<string, object>>> Records { get; } = new Dictionary<int, List<Dictionary<string, object>>>();
        public List<MMPTask> Tasks { get; private set; }
        public List<Notification> Notifications { get; private set; }
        public List<PushNotificationData> PushMessages { get; private set; }
        /// <summary>
        /// Document bytes by "pageId.type", as the document URL names them.
        /// </summary>
        public Dictionary<string, byte[]> Documents { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        public List<(DeviceInstance Device, string UserName, bool Active)> Devices { get; } = new List<(DeviceInstance, string, bool)>();
        public List<MMPMail> Outbox { get; } = new List<MMPMail>();
        public List<(string Subject, Dictionary<string, object> Data)> Tickets { get; } = new List<(string, Dictionary<string, object>)>();
        public List<(int ConnectorID, int ServiceID, string User)> ServiceCalls { get; } = new List<(int, int, string)>();
        /// <summary>
        /// Accepted submissions by request token: the entity and record the form wrote, for the
        /// files that follow it.
        /// </summary>
        public Dictionary<string, (int EntityID, Dictionary<string, object> Record)> Submissions { get; } = new Dictionary<string, (int, Dictionary<string, object>)>();

        readonly Dictionary<string, (MMPUser User, DateTime Expires)> sessions = new Dictionary<string, (MMPUser, DateTime)>();
        readonly Dictionary<object, DateTime> added = new Dictionary<object, DateTime>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, DateTime> modified = new Dictionary<object, DateTime>(ReferenceEqualityComparer.Instance);

        public DateTime MetaDataModified { get; private set; }
        public DateTime RecordsModified { get; set; }

        /// <summary>
        /// Where Save writes the state, or null: kept in memory only.
        /// </summary>
        public string StateFolder { get; private set; }

        public static MMPStore Load(string dataFolder, string stateFolder = null)
        {
            var store = new MMPStore { StateFolder = stateFolder };
            store.App = ReadJson<AppMetaData>(dataFolder, "app.json");
            // The login page is written once, in appPages; loginPage names it by its appPageID.
            int loginPageID = store.App.loginPage.appPageID;
            store.App.loginPage = store.App.appPages.OfType<ContentPage>().First(p => p.appPageID == loginPageID);
            // The rest comes from the state folder when Save has written it there (users.json goes last).
            if (stateFolder != null && File.Exists(Path.Combine(stateFolder, "users.json")))
                dataFolder = stateFolder;
            store.Users = ReadJson<List<MMPUser>>(dataFolder, "users.json");
            store.Tasks = ReadJson<List<MMPTask>>(dataFolder, "tasks.json");
            store.Notifications = ReadJson<List<Notification>>(dataFolder, "notifications.json");
            store.PushMessages = ReadJson<List<PushNotificationData>>(dataFolder, "push.json");
            var records = ReadJson<Dictionary<string, List<Dictionary<string, object>>>>(dataFolder, "records.json");
            foreach (var entity in store.App.appEntites)
            {
                List<Dictionary<string, object>> rows;
                store.Records[entity.entityID] = records.TryGetValue(entity.entityName, out rows)
                    ? rows.Select(r => r.ToDictionary(kv => kv.Key, kv => Plain(kv.Value))).ToList()
                    : new List<Dictionary<string, object>>();
            }
            string documents = Path.Combine(dataFolder, "documents");
            if (Directory.Exists(documents))
            {
                foreach (var file in Directory.GetFiles(documents, "*", SearchOption.AllDirectories))
                    store.Documents[Path.GetRelativePath(documents, file)] = File.ReadAllBytes(file);
            }
            if (File.Exists(Path.Combine(dataFolder, "sessions.json")))
            {
                foreach (var session in ReadJson<Dictionary<string, JObject>>(dataFolder, "sessions.json"))
                    store.sessions[session.Key] = (store.FindUser((string)session.Value["User"]), (DateTime)session.Value["Expires"]);
                foreach (var device in ReadJson<List<JObject>>(dataFolder, "devices.json"))
                    store.Devices.Add((device["Device"].ToObject<DeviceInstance>(), (string)device["UserName"], (bool)device["Active"]));
            }
            store.MetaDataModified = store.RecordsModified = store.App.timeStamp;
            foreach (var item in store.App.appCategories.Cast<object>()
                .Concat(store.App.appCategories.SelectMany(c => c.pages))
                .Concat(store.Notifications))
            {
                store.added[item] = store.modified[item] = store.App.timeStamp;
            }
            foreach (var page in store.AllPages())
                store.added[page] = store.modified[page] = page.timeStamp;
            return store;
        }

        /// <summary>
        /// Writes the state to the state folder in the JSON that Load reads (app.json stays the data folder's).
        /// </summary>
        public void Save()
        {
            lock (Sync)
            {
                var serializer = JsonSerializer.Create(JsonSettings);
                serializer.Formatting = Formatting.Indented;
                serializer.Converters.Add(new StringEnumConverter());
                void Write(string file, object value)
                {
                    using (var writer = File.CreateText(Path.Combine(StateFolder, file)))
                        serializer.Serialize(writer, value);
                }
                Directory.CreateDirectory(StateFolder);
                foreach (var document in Documents)
                {
                    string file = Path.Combine(StateFolder, "documents", document.Key);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, document.Value);
                }
                Write("records.json", Records.ToDictionary(r => FindEntity(r.Key).entityName, r => r.Value));
                Write("tasks.json", Tasks);
                Write("notifications.json", Notifications);
                Write("push.json", PushMessages);
                Write("sessions.json", sessions.ToDictionary(s => s.Key, s => new { User = s.Value.User.Login, s.Value.Expires }));
                Write("devices.json", Devices.Select(d => new { d.Device, d.UserName, d.Active }));
                Write("users.json", Users);
            }
        }

        /// <summary>
        /// Controls, pages and categories are polymorphic: a "$type" member names the contract class
        /// (e.g. "TextBoxControl"), which the client's KnownType lists then carry over SOAP.
        /// </summary>
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new ContractBinder(),
            DateParseHandling = DateParseHandling.DateTime,
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
        };

        class ContractBinder : ISerializationBinder
        {
            public Type BindToType(string assemblyName, string typeName)
            {
                return typeof(Control).Assembly.GetType("BraraTor.MMPServiceClient." + typeName, true);
            }

            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = serializedType.Name;
            }
        }

        static T ReadJson<T>(string folder, string file)
        {
            var json = JToken.Parse(File.ReadAllText(Path.Combine(folder, file)));
            DropUnknownTriggers(json, file);
            return json.ToObject<T>(JsonSerializer.Create(JsonSettings));
        }

        /// <summary>
        /// A trigger whose type the client's TriggerType enum does not name cannot be sent: it is
        /// left out, and said so, rather than sent as another type.
        /// </summary>
        static void DropUnknownTriggers(JToken json, string file)
        {
            foreach (var trigger in json.SelectTokens("$..triggers[*]").OfType<JObject>().ToList())
            {
                string type = (string)trigger["triggerType"];
                TriggerType known;
                if (type != null && !Enum.TryParse(type, true, out known))
                {
                    Console.Error.WriteLine("{0}: trigger {1} left out: TriggerType has no member {2}", file, trigger["ID"], type);
                    trigger.Remove();
                }
            }
        }

        /// <summary>
        /// JSON numbers come as long; a value that fits is kept as int, as the client's keys are.
        /// </summary>
        static object Plain(object value)
        {
            if (value is long l && l >= int.MinValue && l <= int.MaxValue)
                return (int)l;
            return value is JToken token ? token.ToString(Formatting.None) : value;
        }

        #region Pages, controls and entities

        public IEnumerable<Page> AllPages()
        {
            var pages = new List<Page>();
            foreach (var appPage in App.appPages.Concat(new AppPage[] { App.loginPage, App.categoryPage }))
            {
                if (appPage is ContentPage content && content.page != null)
                    pages.Add(content.page);
                else if (appPage is NavigationPage navigation)
                    pages.AddRange(navigation.pages.Concat(new[] { navigation.rootPage }).Where(p => p != null));
            }
            return pages.Distinct();
        }

        public Page FindPage(int pageID)
        {
            return AllPages().FirstOrDefault(p => p.pageID == pageID);
        }

        /// <summary>
        /// The page's controls, with those nested in layouts, subforms and pager pages.
        /// </summary>
        public static IEnumerable<Control> Controls(Page page)
        {
            var result = new List<Control>();
            var queue = new Queue<Control>(page.pageLayouts ?? new List<PageLayout>());
            while (queue.Count > 0)
            {
                var control = queue.Dequeue();
                result.Add(control);
                IEnumerable<Control> children = control is PageLayout layout ? layout.pageControls
                    : control is PageSubform subform ? subform.pageControls
                    : control is PagerViewControl pager ? pager.pages
                    : null;
                foreach (var child in children ?? Enumerable.Empty<Control>())
                    queue.Enqueue(child);
            }
            return result;
        }

        public Entity FindEntity(int entityID)
        {
            return App.appEntites.FirstOrDefault(e => e.entityID == entityID);
        }

        public static string PrimaryKey(Entity entity)
        {
            return entity.fields.Where(f => f.isPrimaryKey).Select(f => f.fieldName).FirstOrDefault();
        }

        #endregion

        #region Users and sessions

        public MMPUser FindUser(string login)
        {
            return string.IsNullOrWhiteSpace(login) ? null : Users.FirstOrDefault(u => string.Equals(u.Login, login.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public string OpenSession(MMPUser user, out DateTime expires)
        {
            string token = Guid.NewGuid().ToString("N");
            expires = DateTime.Now.AddHours(12);
            sessions[token] = (user, expires);
            return token;
        }

        /// <summary>
        /// The user of a live token, or null for an empty, unknown or expired one.
        /// </summary>
        public MMPUser UserOf(string token)
        {
            (MMPUser User, DateTime Expires) session;
            if (string.IsNullOrEmpty(token) || !sessions.TryGetValue(token, out session) || session.Expires < DateTime.Now)
                return null;
            return session.User;
        }

        #endregion

        #region Change stamps

        public DateTime AddedOn(object item)
        {
            DateTime on;
            return added.TryGetValue(item, out on) ? on : DateTime.MinValue;
        }

        public DateTime ModifiedOn(object item)
        {
            DateTime on;
            return modified.TryGetValue(item, out on) ? on : DateTime.MinValue;
        }

        /// <summary>
        /// Changes the app under the lock, as an administrator would: the changed (or new)
        /// categories, category pages, pages and notifications named are stamped now, a page
        /// gets the new time stamp, and the metadata counts as changed.
        /// </summary>
        public void Change(Action<AppMetaData> change, params object[] changed)
        {
            lock (Sync)
            {
                change(App);
                var now = DateTime.Now;
                foreach (var item in changed)
                {
                    if (!added.ContainsKey(item))
                        added[item] = now;
                    modified[item] = now;
                    if (item is Page page)
                        page.timeStamp = now;
                }
                MetaDataModified = now;
                App.timeStamp = now;
            }
        }

        #endregion
    }
}
