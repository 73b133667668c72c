/*
 * ServiceStack plugin that handles both XML media types with one serializer pair. Types marked
 * with RestServicesUseXmlSerializerAttribute go through System.Xml.Serialization. All other types
 * use ServiceStack.Text's XML serializer.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CoreService.RestServices.Contract;
using ServiceStack.ServiceHost;
using ServiceStack.WebHost.Endpoints;

namespace CoreService.RestServices
{
    internal class XmlVariableSerializer : IPlugin
    {
        public void Register(IAppHost appHost)
        {
            appHost.ContentTypeFilters.Register("application/xml", Serialize, Deserialize);
            appHost.ContentTypeFilters.Register("text/xml", Serialize, Deserialize);
        }

        private static void Serialize(IRequestContext req, object response, Stream stream)
        {
            // A null response leaves the body empty.
            if (response == null)
            {
                return;
            }
            var responseType = response.GetType();
            // Passing true for inherit means subclasses of a marked type also use the System.Xml
            // serializer.
            if (responseType.IsDefined(typeof (RestServicesUseXmlSerializerAttribute), true))
            {
                // A new serializer is built for the runtime type on every call.
                var serializer = new XmlSerializer(responseType);
                serializer.Serialize(stream, response);
                return;
            }

            ServiceStack.Text.XmlSerializer.SerializeToStream(response, stream);
        }

        private static object Deserialize(Type type, Stream stream)
        {
            if (type.IsDefined(typeof(RestServicesUseXmlSerializerAttribute), true))
            {
                var xmlSerializer = new XmlSerializer(type);
                // DTDs are skipped and no resolver is set, so a DOCTYPE is ignored instead of
                // rejected and external entities are not fetched. Disposing the reader also closes
                // the stream by default.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (var reader = XmlReader.Create(stream, readerSettings))
                {
                    return xmlSerializer.Deserialize(reader);
                }
            }

            // These reader settings do not apply to unmarked types, which go straight to
            // ServiceStack.Text.
            return ServiceStack.Text.XmlSerializer.DeserializeFromStream(type, stream);
        }
    }
}
