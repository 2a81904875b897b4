/*
 * Process-wide binding root for the UI. It is a lazily created singleton that exposes
 * notifications, pending and draft submissions, user search results, device info, login, app
 * metadata and settings, plus lists of EntityContext keyed by entity name. Every property setter
 * raises PropertyChanged so bound views refresh, but SearchUsers and Settings do so only when the
 * reference changes. Keyed lookups on the context itself go through ResolveIndexer against the Var
 * dictionary, so bindings can read and write ad-hoc variables. SetEntityData, ClearEntityData and
 * AddEntityData maintain the Entity dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Miracle.Collections;
using Miracle.Expressions;
using System.Collections.ObjectModel;
using XLabs.Serialization;
using System.Linq.Expressions;
using System.Net.Http;
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.UI;

namespace BraraTor.Data.Bindings
{
    public class DataContext : MiracleBindingContext
    {
        private ObservableCollection<AppNotificationInstanceDO> newNotifications = new ObservableCollection<AppNotificationInstanceDO>();
        public ObservableCollection<AppNotificationInstanceDO> NewNotifications
        {
            get { return newNotifications; }
            // Replacing the collection notifies listeners. Changes inside the same collection are
            // reported by ObservableCollection itself.
            set { newNotifications = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("NewNotifications")); }
        }

        private ObservableCollection<AppNotificationInstanceDO> notifications = new ObservableCollection<AppNotificationInstanceDO>();
        public ObservableCollection<AppNotificationInstanceDO> Notifications
        {
            get { return notifications; }
            set { notifications = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("Notifications")); }
        }

        private ObservableCollection<SearchUserContext> searchUsers = new ObservableCollection<SearchUserContext>();
        public ObservableCollection<SearchUserContext> SearchUsers
        {
            get { return searchUsers; }
            // Uses reference comparison, so assigning the same collection again raises nothing.
            set { if (searchUsers != value) { searchUsers = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("SearchUsers")); } }
        }

        private bool hasNewNotifications = false;
        public bool HasNewNotifications
        {
            get { return hasNewNotifications; }
            set { hasNewNotifications = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("HasNewNotifications")); }
        }

        /// <summary>
        /// The Dictionary itself is not observable, so adding entries to it after assignment raises
        /// no notification.
        /// </summary>
        private Dictionary<String, ObservableCollection<PendingSubmissionDO>> pendingSubmissions = new Dictionary<string, ObservableCollection<PendingSubmissionDO>>();
        public Dictionary<String, ObservableCollection<PendingSubmissionDO>> PendingSubmissions
        {
            get { return pendingSubmissions; }
            set { pendingSubmissions = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("PendingSubmissions")); }
        }

        /// <summary>
        /// Read-only, captured once from BraraTorDevice.GetInstance in the constructor.
        /// </summary>
        public BraraTorDevice Device { get { return device; } }

        public DictionaryContext<ObservableCollection<EntityContext>> Entity { set { entity = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("Entity")); } get { return entity; } }
        public DictionaryContext<Object> Var { set { var = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("Var")); } get { return var; } }
        public Object Login { set { login = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("Login")); } get { return login; } }
        public AppMetaDataDO AppData { get { return appData; } set { appData = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("AppData")); } }
        public DictionaryContext<AppSettingDataDO> AppSettingsData { get { return appSettingsData; } set { appSettingsData = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("AppSettingsData")); } }
        private AppMetaDataDO appData = new AppMetaDataDO();
        private DictionaryContext<AppSettingDataDO> appSettingsData = new DictionaryContext<AppSettingDataDO>();

        public DictionaryContext<object> Settings
        {
            get { return settings; }
            set { if (settings != value) { settings = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("Settings")); } }
        }

        private DictionaryContext<object> settings = new DictionaryContext<object>();

        private static DataContext instance;

        private BraraTorDevice device;
        private static Object mutex = new Object();

        private DataContext()
        {
            // Entity names match case-insensitively under the current culture, so "Customer" and
            // "customer" address the same list. Var keys use the default case-sensitive comparer.
            this.Entity = new DictionaryContext<ObservableCollection<EntityContext>>(new Dictionary<string, ObservableCollection<EntityContext>>(StringComparer.CurrentCultureIgnoreCase));
            this.Var = new DictionaryContext<Object>(new Dictionary<string, Object>());
            device = BraraTorDevice.GetInstance();
        }

        /// <summary>
        /// Builds a new list of EntityContext wrappers, stores it in Entity under the entity's
        /// name, then clears the previous list. Because the store comes before the clear, views
        /// that re-read Entity get the new list, while anything still holding the old collection
        /// sees it emptied rather than left stale. A null entityInstances stores an empty list.
        /// </summary>
        public void SetEntityData(AppEntityDO entityDO, Collection<AppEntityDataDO> entityInstances)
        {
            string EntityName = entityDO.Name;
            ObservableCollection<EntityContext> curEntityList = Entity[EntityName];
            ObservableCollection<EntityContext> newEntityList = new ObservableCollection<EntityContext>();
            if (entityInstances != null)
            {
                foreach (AppEntityDataDO entityInst in entityInstances)
                {
                    newEntityList.Add(new EntityContext(entityDO, entityInst));
                }
            }
            Entity[EntityName] = newEntityList;
            if (curEntityList != null) curEntityList.Clear();
        }

        /// <summary>
        /// Empties the existing list and leaves that same collection instance registered, unlike
        /// SetEntityData, which swaps in a new one. A missing or null entry is left alone.
        /// </summary>
        public void ClearEntityData(AppEntityDO entityDO)
        {
            string EntityName = entityDO.Name;
            if (Entity.ContainsKey(EntityName) && Entity[EntityName] != null)
            {
                Entity[EntityName].RemoveAll();
            }
        }

        /// <summary>
        /// Creates the list when the name is absent or mapped to null, so the first add for an
        /// entity needs no prior SetEntityData.
        /// </summary>
        public void AddEntityData(AppEntityDO entityDO, AppEntityDataDO instance)
        {
            string EntityName = entityDO.Name;
            if (!Entity.ContainsKey(EntityName) || Entity[EntityName] == null)
            {
                Entity[EntityName] = new ObservableCollection<EntityContext>();
            }
            Entity[EntityName].Add(new EntityContext(entityDO, instance));
        }

        public void SetLogin(Object login)
        {
            this.Login = login;
        }

        public void SetApp(AppMetaDataDO app)
        {
            this.AppData = app;
        }

        public static DataContext Current { get { return GetInstance(); } }

        /// <summary>
        /// The lock makes creation and replacement atomic across threads. forceNew discards the
        /// current instance and builds a new one, but references taken earlier still point to the
        /// old object.
        /// </summary>
        public static DataContext GetInstance(bool forceNew = false)
        {
            lock (mutex)
            {
                if (forceNew || instance == null)
                {
                    instance = new DataContext();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reports only the Var keys as this context's keys, matching the lookups in
        /// ResolveIndexer.
        /// </summary>
        protected override IEnumerable<string> GetKeys()
        {
            return Var.Keys;
        }

        private DictionaryContext<Object> var;
        private Object login;
        private bool hasPendingSubmissions = false;

        /// <summary>
        /// A non-null setValue, or doSet true, first writes to Var, and the read that follows
        /// returns the stored value, so storing null requires doSet. Example: key "step" with
        /// setValue 3 stores 3 and returns it with resolved true. A plain read of an absent key
        /// returns null with resolved false.
        /// </summary>
        protected override Object ResolveIndexer(string key, out bool resolved, Object setValue = null, bool doSet = false)
        {
            if (setValue != null || doSet)
            {
                resolved = true;
                Var[key] = setValue;
            }
            if (Var.ContainsKey(key))
            {
                resolved = true;
                return Var[key];
            }
            else
            {
                resolved = false;
                return null;
            }
        }

        private DictionaryContext<ObservableCollection<EntityContext>> entity;

        public bool HasPendingSubmissions
        {
            get { return hasPendingSubmissions; }
            set { hasPendingSubmissions = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("HasPendingSubmissions")); }
        }

        private ObservableCollection<PendingSubmissionDO> draftSubmissions = new ObservableCollection<PendingSubmissionDO>();
        public ObservableCollection<PendingSubmissionDO> DraftSubmissions
        {
            get { return draftSubmissions; }
            set { draftSubmissions = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("DraftSubmissions")); }
        }

        private bool hasDraftSubmissions = false;
        public bool HasDraftSubmissions
        {
            get { return hasDraftSubmissions; }
            set { hasDraftSubmissions = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("HasDraftSubmissions")); }
        }

    }
}
