/*
 * Turns a key/value map into a connection string. Every value first gets environment variables
 * expanded, and the entries named in the comma-separated "decrypt" entry are then decrypted with
 * the given cipher. Finally each "{key}" placeholder in the "connection.format" value is replaced
 * by that key's value.
 */
using System.Collections.Generic;
using System;
using Midetia.Cryptography;

namespace Midetia.Server.Database.Config
{
    public static class ConnectionStringBuilder
    {
        private const string FormatKey = "connection.format";
        private const string DecryptionKey = "decrypt";

        public static string BulidConnectionString(Dictionary<string, string> data, ISymetricEncryption encryption)
        {
            if (!data.ContainsKey(FormatKey))
                throw new FormatException("Missing 'connection.format' in connection data");

            var values = new Dictionary<string, string>(data);
            foreach (var element in data)
                values[element.Key] = Environment.ExpandEnvironmentVariables(element.Value);

            if (values.ContainsKey(DecryptionKey))
            {
                var keys = data[DecryptionKey];
                foreach (var key in keys.Split(','))
                    values[key.Trim()] = encryption.Decrypt(values[key.Trim()]);
            }         

            var str = values[FormatKey];
            foreach (var pair in values)
            {
                // Example: the format "Server={host}" with host=db1 yields "Server=db1".
                // Placeholders with no matching key stay as written.
                str = str.Replace("{" + pair.Key + "}", pair.Value);
            }            
            return str;
        }
    }
}
