using System;
using System.Collections.Generic;
using System.IO;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO.Utils;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// The user of an app on this device: the one logged in, the last one, or the anonymous guest.
    /// Variables and Extras are stored as JSON (PrepareForSerialization writes them, the getters
    /// read them back); the roles are rows of their own.
    /// </summary>
    public class LoginUserDO
    {
        private Dictionary<string, Dictionary<string, dynamic>> variables;
        private DictionaryContext<object> extras;
        private string id;

        #region Persisted properties

        /// <summary>
        /// One row per app and login unless set otherwise.
        /// </summary>
        [PrimaryKey]
        public string ID
        {
            get { return id ?? AppID + "-" + LoginID; }
            set { id = value; }
        }
        public string AppID { get; set; }
        public string LoginID { get; set; }
        /// <summary>
        /// The name the user logs in with.
        /// </summary>
        public string Username { get; set; }
        public string LoginName { get; set; }
        public string Password { get; set; }
        public string LoginClientID { get; set; }
        public string LoginSrc { get; set; }
        public string Token { get; set; }
        public DateTime LoginTokenExpireTime { get; set; }
        public string SessionKey { get; set; }
        public string PushNotificationToken { get; set; }
        public bool IsLoggedIn { get; set; }
        public bool IsRetained { get; set; }
        public bool IsAnonymous { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string ProfilePictureBase64 { get; set; }
        public DateTime LastLoginTime { get; set; }
        public DateTime LoggedInTime { get; set; }
        public DateTime Expires { get; set; }
        public string VariablesString { get; set; }
        public string ExtrasString { get; set; }

        #endregion

        #region Non persisted properties

        /// <summary>
        /// The same as Username, under the name other callers use.
        /// </summary>
        [Ignore]
        public string UserName
        {
            get { return Username; }
            set { Username = value; }
        }

        [Ignore]
        public List<UserRoleDO> Roles { get; set; }

        [Ignore]
        public Dictionary<string, Dictionary<string, dynamic>> Variables
        {
            get
            {
                if (variables == null && VariablesString != null)
                {
                    variables = DOUtils.DeserializeJSON<Dictionary<string, Dictionary<string, dynamic>>>(VariablesString);
                }
                return variables;
            }
            set { variables = value; }
        }

        [Ignore]
        public DictionaryContext<object> Extras
        {
            get
            {
                if (extras == null && ExtrasString != null)
                {
                    extras = new DictionaryContext<object>(DOUtils.DeserializeJSON<Dictionary<string, object>>(ExtrasString));
                }
                return extras;
            }
            set { extras = value; }
        }

        /// <summary>
        /// The picture given as base 64, for bindings such as Login.ProfilePicture; null without
        /// one.
        /// </summary>
        [Ignore]
        public ImageSource ProfilePicture
        {
            get
            {
                if (string.IsNullOrEmpty(ProfilePictureBase64))
                    return null;
                var bytes = Convert.FromBase64String(ProfilePictureBase64);
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
        }

        #endregion

        public LoginUserDO()
        {
        }

        /// <summary>
        /// Writes Variables and Extras into their stored JSON columns.
        /// </summary>
        public void PrepareForSerialization()
        {
            VariablesString = DOUtils.SerializeJSON(Variables);
            ExtrasString = Extras == null ? null : DOUtils.SerializeJSON(new Dictionary<string, object>(Extras.Source));
        }

        /// <summary>
        /// The user's details as text, for analytics.
        /// </summary>
        public Dictionary<string, string> ToXamarinDictionary()
        {
            return new Dictionary<string, string>
            {
                { "AppID", AppID },
                { "LoginID", LoginID },
                { "Username", Username },
                { "DisplayName", DisplayName },
                { "Email", Email },
                { "IsAnonymous", IsAnonymous.ToString() }
            };
        }
    }
}
