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
    }
}
