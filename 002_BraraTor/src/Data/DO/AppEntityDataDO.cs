using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraraTor.Data.DO.Utils;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;
using XLabs.Ioc;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// One row of an entity's data, as the server sent it. ID is the row's primary key value (or
    /// its guid); rows of entities that need no login are kept under an empty UserID, so every
    /// user shares them. Data is stored as JSON in DataString.
    /// </summary>
    public class AppEntityDataDO
    {
        private string dataString;

        /// <summary>
        /// The table key: entity, user and row, so rows of different entities never collide.
        /// </summary>
        [PrimaryKey]
        public string RowID
        {
            get { return EntityID + "|" + UserID + "|" + ID; }
            set { }
        }

        [Indexed]
        public string ID { get; set; }
        [Indexed]
        public int EntityID { get; set; }
        public string UserID { get; set; }
        public DateTime ModifiedOn { get; set; }

        /// <summary>
        /// Data as JSON; Data is read back from it by LoadData.
        /// </summary>
        public string DataString
        {
            get { return Data != null ? DOUtils.SerializeJSON(Data) : dataString; }
            set { dataString = value; }
        }

        [Ignore]
        public Dictionary<string, object> Data { get; set; }

        public AppEntityDataDO()
        {
        }

        /// <summary>
        /// A row the server sent; for an entity with a primary key the row must carry it.
        /// </summary>
        public AppEntityDataDO(AppEntityDO entity, LoginUserDO loggedInUser, CustomDictionary data)
            : this(entity, loggedInUser, DOUtils.ToDictionary(data, entity.Name))
        {
            var primaryKey = entity.GetPrimaryKey();
            object id;
            if (primaryKey != null && (!Data.TryGetValue(primaryKey, out id) || id == null || id.ToString().Trim() == ""))
                throw new MissingPrimaryKeyException(string.Format("{0} row without {1}", entity.Name, primaryKey));
        }

        /// <summary>
        /// A row made here, for example by a form before the server has given it a key.
        /// </summary>
        public AppEntityDataDO(AppEntityDO entity, LoginUserDO loggedInUser, Dictionary<string, object> data)
        {
            RebuildData(loggedInUser, entity, data);
        }

        /// <summary>
        /// Takes data as the row's values and derives the row's identity again: the primary key
        /// value once the row has one, else its guid.
        /// </summary>
        public void RebuildData(LoginUserDO loggedInUser, AppEntityDO entity, Dictionary<string, object> data)
        {
            EntityID = entity.ID;
            UserID = (loggedInUser == null || !entity.RequiresLogin) ? "" : loggedInUser.LoginID;
            Data = data;

            var primaryKey = entity.GetPrimaryKey();
            object id = null;
            if ((primaryKey == null || !Data.TryGetValue(primaryKey, out id) || id == null || id.ToString().Trim() == "")
                && (!Data.TryGetValue("guid", out id) || id == null))
            {
                id = Guid.NewGuid();
            }
            ID = id.ToString();
        }

        /// <summary>
        /// A copy with its own value dictionary, keeping the row's present identity.
        /// </summary>
        public AppEntityDataDO Clone()
        {
            return new AppEntityDataDO()
            {
                ID = ID,
                EntityID = EntityID,
                UserID = UserID,
                ModifiedOn = ModifiedOn,
                Data = Data == null ? null : new Dictionary<string, object>(Data)
            };
        }

        public void LoadData()
        {
            if (this.Data == null && this.dataString != null)
            {
                this.Data = DOUtils.DeserializeJSON<Dictionary<string, object>>(this.dataString);
            }
        }

        /// <summary>
        /// A hash of the given fields' values, the way the entity sync hashes rows: the byte sums of
        /// the values joined by XOR, a file counting 1 and a date its ticks. It lets the server tell
        /// whether the row changed since it was read.
        /// </summary>
        public int GenerateHashCode(List<string> fields)
        {
            int hash = 0;
            foreach (var field in fields)
            {
                object value;
                if (Data == null || !Data.TryGetValue(field, out value) || value == null)
                    continue;
                if (value is FileData)
                    hash ^= 1;
                else
                    hash ^= System.Text.Encoding.UTF8.GetBytes(value is DateTime ? ((DateTime)value).Ticks.ToString() : value.ToString()).Sum(b => b);
            }
            return hash;
        }

        /// <summary>
        /// Writes the files the server sent inside the row (byte values) to the app's folder and
        /// keeps a FileData in their place.
        /// </summary>
        public void GenerateByteDataFiles()
        {
            if (Data == null)
                return;
            var fileSystem = Resolver.Resolve<IFileSystem>();
            foreach (var item in Data.Where(d => d.Value is byte[]).ToList())
            {
                var bytes = (byte[])item.Value;
                var fileName = string.Format("EntityData/{0}/{1}_{2}", EntityID, ID, item.Key);
                using (var stream = new MemoryStream(bytes))
                {
                    fileSystem.Save(fileName, stream).Wait();
                }
                Data[item.Key] = new FileData
                {
                    FileName = item.Key,
                    UniqueFileName = fileName,
                    FilePath = fileSystem.GetFilePath(fileName),
                    FileSize = bytes.Length,
                    IsPrivate = true
                };
            }
        }

        /// <summary>
        /// Deletes the files GenerateByteDataFiles wrote for this row; a failure is logged and the
        /// rest are still deleted.
        /// </summary>
        public void DeleteSavedDataFiles(Logger log)
        {
            if (Data == null)
                return;
            var fileSystem = Resolver.Resolve<IFileSystem>();
            foreach (var file in Data.Values.OfType<FileData>())
            {
                try
                {
                    fileSystem.DeleteFile(file.UniqueFileName);
                }
                catch (Exception ex)
                {
                    log.warn("Could not delete " + file.UniqueFileName, ex);
                }
            }
        }
    }
}
