/*
 * Asynchronous device actions: calling, texting, emailing, opening maps or URLs, and saving a
 * contact given as a string-to-object map.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraraTor.Telephony
{
	public interface IMiraclePhoneManager
	{
		Task CallNumber(string number);

		Task TextNumber(string number);

		Task SendEmail(string email);

		Task SaveContact(Dictionary<string, object> contactInfo);

		Task NavigateMap(string title, string strLat, string strLong);

		Task NavigateUrl(string url);
	}
}
