// Stands in for XLabs.Serialization's SystemXmlSerializer: Deserialize over System.Xml.Serialization.XmlSerializer.
using System.IO;
using System.Xml.Serialization;

namespace XLabs.Serialization
{
    public class SystemXmlSerializer
    {
        public T Deserialize<T>(string data)
        {
            using (var reader = new StringReader(data))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
