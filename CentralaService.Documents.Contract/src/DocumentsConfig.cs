using System.Xml.Serialization;

namespace CentralaService.Documents.Contract.Config
{
    /// <summary>
    /// The root element must be named Documents. Child elements are matched by property name, so
    /// renaming a property breaks existing config files.
    /// </summary>
    [XmlRoot("Documents")]
    public class DocumentsConfig
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. Pre-creating every child
        /// section means a section left out of the XML still reads as a non-null object with
        /// default values, so callers need no null checks.
        /// </summary>
        public DocumentsConfig()
        {
            DocumentsService = new DocumentsServiceConfig();
            DcDeliveryComplaints = new DcDeliveryComplaintsConfig();
        }

        /// <summary>
        /// Settings of the DocumentsService plugin.
        /// </summary>
        public DocumentsServiceConfig DocumentsService { get; set; }

        /// <summary>
        /// Settings for interactions with a backend for DcDeliveryComplaints.
        /// </summary>
        public DcDeliveryComplaintsConfig DcDeliveryComplaints { get; set; }
    }

    /// <summary>
    /// Configuration for sending dc delivery complaints to a service.
    /// </summary>
    public class DocumentsServiceConfig
    {
        public DocumentsServiceConfig()
        {
            SendDcDeliveryComplaints = new SendDcDeliveryComplaintsConfig();
        }

        /// <summary>
        /// The configuration.
        /// </summary>
        public SendDcDeliveryComplaintsConfig SendDcDeliveryComplaints { get; set; }
    }

    /// <summary>
    /// Configuration for sending dc delivery complaints to a service.
    /// </summary>
    public class SendDcDeliveryComplaintsConfig
    {
        public SendDcDeliveryComplaintsConfig()
        {
            // When the HttpBasicAuthentication element is absent, Username and EncryptedPassword
            // stay null rather than the whole section being null.
            HttpBasicAuthentication = new HttpBasicAuthenticationConfig();
        }

        /// <summary>
        /// Flag indicating whether to actually call the service.
        /// </summary>
        [XmlAttribute]
        public bool Enabled { get; set; }

        /// <summary>
        /// The base url of the service; the client adds the request path.
        /// </summary>
        [XmlAttribute]
        public string Url { get; set; }

        /// <summary>
        /// Authentication settings.
        /// </summary>
        public HttpBasicAuthenticationConfig HttpBasicAuthentication { get; set; }
    }

    /// <summary>
    /// HTTP basic authentication
    /// </summary>
    public class HttpBasicAuthenticationConfig
    {
        /// <summary>
        /// The username.
        /// </summary>
        [XmlAttribute]
        public string Username { get; set; }

        /// <summary>
        /// The encrypted password.
        /// </summary>
        [XmlAttribute]
        public string EncryptedPassword { get; set; }
    }

    /// <summary>
    /// Configuration for dc delivery complaint services and repositories.
    /// </summary>
    public class DcDeliveryComplaintsConfig
    {
        public DcDeliveryComplaintsConfig()
        {
            HttpRoutes = new HttpRoutesConfig();
            // Each cache gets its own instance. A missing element leaves DurationInSeconds at 0.
            StatusesCache = new CacheConfig();
            SeasonalReturnsCache = new CacheConfig();
        }

        /// <summary>
        /// Routes used by a HTTP base web api controller.
        /// </summary>
        public HttpRoutesConfig HttpRoutes { get; set; }

        /// <summary>
        /// Caching.
        /// </summary>
        public CacheConfig StatusesCache { get; set; }

        /// <summary>
        /// Caching.
        /// </summary>
        public CacheConfig SeasonalReturnsCache { get; set; }
    }

    /// <summary>
    /// Configuration for http routes.
    /// </summary>
    public class HttpRoutesConfig
    {
        /// <summary>
        /// When StatusesWrite or StatusesRead is left out of the XML, that route's Enabled stays
        /// false, so its endpoints are off unless configured.
        /// </summary>
        public HttpRoutesConfig()
        {
            StatusesWrite = new HttpRouteConfig();
            StatusesRead = new HttpRouteConfig();
        }

        /// <summary>
        /// Enable endpoints for writing statuses to the repository.
        /// </summary>
        public HttpRouteConfig StatusesWrite { get; set; }

        /// <summary>
        /// Enable endpoints for reading statuses from the repository.
        /// </summary>
        public HttpRouteConfig StatusesRead { get; set; }
    }

    /// <summary>
    /// Enabled is an XML attribute; if it is absent, the value is false.
    /// </summary>
    public class HttpRouteConfig
    {
        /// <summary>
        /// Enabled flag
        /// </summary>
        [XmlAttribute]
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// DurationInSeconds is read as an int attribute. A missing attribute gives 0, and a value that
    /// is not an integer makes deserialization fail.
    /// </summary>
    public class CacheConfig
    {
        /// <summary>
        /// Duration.
        /// </summary>
        [XmlAttribute]
        public int DurationInSeconds { get; set; }
    }
}
