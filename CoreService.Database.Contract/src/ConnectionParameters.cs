namespace CoreService.Database.Contract
{
    /// <summary>
    /// Parts of a database connection, as read from a url or a connection string.
    /// </summary>
    public class ConnectionParameters
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Host { get; set; }

        public uint Port { get; set; }

        public string ServiceName { get; set; }

        public string Sid { get; set; }
    }
}
