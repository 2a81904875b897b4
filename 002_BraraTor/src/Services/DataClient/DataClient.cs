/*
 * Builds the XML text for an empty draft by serializing an Xml object graph to a memory stream and
 * decoding it as UTF-8. Only the client reference and the save and submit flags come from the
 * caller. Every other field is an empty string or an empty array.
 */
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using System.Xml.Serialization;

using BraraTor.MMPServiceClient;
using BraraTor.UI.Utils;
using System.Xml;

namespace BraraTor.Services.DataClient
{
    /// <summary>
    /// Has no state, so each call builds and serializes a fresh object graph.
    /// </summary>
    public class DataClient
    {
        /// <summary>
        /// Generates a complete XML draft for the data client
        /// </summary>
        /// <param name="clientReference">Assigned client generated reference ID.</param>
        /// <param name="canSave">Determines if the XML generated can save or not</param>
        /// <param name="canSubmit">Determines if the XML generated can submit or not</param>
        /// <returns>COmplete XMl that can be send to the data client</returns>
        public async Task<string> GenerateDraftXML(string clientReference, 
                                                   bool canSave,
                                                   bool canSubmit)
        {
            // The method contains no await, so it runs synchronously and returns a completed task.
            string result = null;

            XmlSerializer ser = new XmlSerializer(typeof(Xml));

            using (MemoryStream ms = new MemoryStream())
            {
                // Empty indent and newline strings make the output a single line with no layout
                // whitespace.
                XmlWriterSettings settings = UIUtils.GetXmlSettings(indentChars: "",
                                                                    newLineChars: "");
                // UTF8Encoding(false) writes no byte-order mark, so the stream holds only the XML
                // bytes that are decoded below.
                settings.Encoding = new UTF8Encoding(false);

                XmlWriter xmlWriter = XmlWriter.Create(ms, settings);

                // The flags are written as strings. For example, canSave true and canSubmit false
                // give CanSave "1" and CanSubmit "0".
                ser.Serialize(xmlWriter, new Xml
                {
                    MetaData = new MetaData
                    {
                        CanSave = canSave ? "1" : "0",
                        CanSubmit = canSubmit ? "1" : "0",
                        DocumentApprovalStatus = string.Empty,
                        LockingUser = string.Empty
                    },
                    Details = new MMPServiceClient.Details
                    {
                        ClientReference = clientReference,
                        Location = string.Empty,
                    },
                    Layout = new MMPServiceClient.Layout
                    {
                        FormLayout = string.Empty,
                        FormPermissions = string.Empty
                    },
                    Validation = new MMPServiceClient.Validation
                    {
                        Errors = new MMPServiceClient.Error[]
                        {
                            new MMPServiceClient.Error()
                            {
                                // Validation always carries exactly one error entry, and all of
                                // its fields are empty strings.
                                Code = string.Empty,
                                SeverityLevel = string.Empty,
                                SortOrder = string.Empty,
                                LocationPath = string.Empty,
                                Details = string.Empty,
                                Description = string.Empty
                            }
                        }
                    },
                    AppFunctions = new string[0],
                    DataContainer = new DataContainer
                    {
                        Tables = new DataTable[0],
                        Fields = new DataField[0],
                        RepeatingTableContainers = new RepeatingTableContainer[0]
                    }
                }, UIUtils.GetXmlSerializerNameSpaces());

                // Flushing pushes buffered writer output into the stream before it is read.
                // Without it, the decoded text could be cut short.
                xmlWriter.Flush();

                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the data. Bounding the read by ms.Length decodes only the bytes that were
                // written.
                result = UTF8Encoding.UTF8.GetString(ms.GetBuffer(), 0,
                                                     (int)ms.Length);
            }

            return result;
        }
    }
}
