using System.Threading.Tasks;
using BraraTor.BL;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
	/// <summary>
	/// Saved login for a web view. URL is unique, so there is one login per address.
	/// </summary>
	public class WebViewCredentialsDO
	{
        public WebViewCredentialsDO()
        {
        }

        [PrimaryKey]
        public string ID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string UserID { get; set; }

        [Unique]
        public string URL { get; set; }

        /// <summary>
        /// Stores the logged-in user's login for the address, the password encrypted.
        /// </summary>
        public static async Task AddHttpAuthCredentialInfo(string userName, string password, string url)
        {
            await (await AppDatabase.GetInstance()).SaveWebViewCredentials(AppController.GetInstance().LoggedInUser, url, userName, password);
        }

        /// <summary>
        /// The logged-in user's login for the address, the password decrypted; null without one.
        /// </summary>
        public static async Task<WebViewCredentialsDO> GetHttpAuthCredential(string url)
        {
            return await (await AppDatabase.GetInstance()).GetWebViewCredentials(AppController.GetInstance().LoggedInUser, url);
        }

        public static async Task<WebViewCredentialsDO> GetHttpAuthCredentialByUserName(string userName)
        {
            return await (await AppDatabase.GetInstance()).GetWebViewCredentials(userName);
        }
    }
}
