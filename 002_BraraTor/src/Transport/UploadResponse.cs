/*
 * Holds the outcome of a submit: the service's result, a message text and a success flag, all
 * settable so callers or a serializer can fill them.
 */
using System.ServiceModel;
using System.Security;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BraraTor.MMPServiceClient;
using XLabs;
using XLabs.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace BraraTor.Transport
{
	public class UploadResponse
	{
        public SubmitRequestResult SubmitRequestResult { get; set; }
        public string ResponseMessage { get; set; }
        public bool success { get; set; }
	}
}
