/*
 * Wraps an address as one formatted string in Data, optionally keeping its six parts in private
 * fields alongside it.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class AddressItem : BaseDataItem<string>
    {
        private string address1;
        private string address2;
        private string state;
        private string city;
        private string country;
        private string zipCode;

        public AddressItem(string fullAddress) : base(fullAddress)
        {
        }

        /// <summary>
        /// Builds Data as "{address1} {address2}, {state}, {city}, {country}, {zipCode}", with
        /// state before city; e.g. "1 Main St", "Apt 2", "CA", "Springfield", "US", "12345" gives
        /// "1 Main St Apt 2, CA, Springfield, US, 12345".
        /// </summary>
        public AddressItem(string address1, string address2, string state, string city, string country, string zipCode)
            : this(string.Format("{0} {1}, {2}, {3}, {4}, {5}", address1, address2, state, city, country, zipCode))
        {
            this.address1 = address1;
            this.address2 = address2;
            this.state = state;
            this.city = city;
            this.country = country;
            this.zipCode = zipCode;
        }
    }
}
