/*
 * Converts database connection settings between ConnectionParameters and two text forms: a short
 * URL such as user@host:port/service or user@host:sid, and a semicolon-separated key=value
 * connection string whose keys match what FormatConnectionString writes. Parse uses DefaultPort
 * when the URL has no port, and both parsers reject non-integer port text through ParsePort.
 * MergeConnectionParameters lays command-line values over file values, keeping only the file's
 * password.
 */
namespace CoreService.Database.Contract
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Utility class to decompose database connection urls (eg. "user@host:1521/SERVICE")
    /// into ConnectionParameters, and backwards.
    /// </summary>
    public static class UrlConverter
    {
        public const uint DefaultPort = 1521u;

        public static ConnectionParameters Parse(string url)
        {
            // Fields exclude @ : / = ;. Since the port is optional, "app@db1:ORCL" and even
            // "app@db1:1521" match with no port group, so 1521 there becomes the SID and the port
            // falls back to 1521.
            Regex connectionUrlValidationRegex =
                new Regex(
                    @"^(?<user>[^@:/=;]+)@(?<host>[^@:/=;]+)(:(?<port>\d+))?(/(?<sn>[^@:/=;]+)|:(?<sid>[^@:/=;]+))$");

            Match matchResult = connectionUrlValidationRegex.Match(url);

            if (!matchResult.Success)
            {
                throw new Exception($"Invalid url: \"{url}\"");
            }

            return new ConnectionParameters
            {
                UserName = GetGroupValueOrNull(matchResult, "user"),
                Host = GetGroupValueOrNull(matchResult, "host"),
                ServiceName = GetGroupValueOrNull(matchResult, "sn"),
                Sid = GetGroupValueOrNull(matchResult, "sid"),
                Port = GetPortValueOrDefault(matchResult),
            };
        }

        public static ConnectionParameters ParseConnectionString(string connectionString)
        {
            var stringParts = connectionString.Split(';');

            // Each segment is split at its first '='; a segment without '=' becomes both its own
            // key and value. Key lookup is case-sensitive, and a repeated key, such as two empty
            // segments, makes ToDictionary throw.
            Dictionary<string, string> pairList = stringParts
                .ToDictionary(row => row.Split('=')[0], row => row.Substring(row.IndexOf('=') + 1));

            // These four keys are required; a missing one throws KeyNotFoundException.
            var parameters = new ConnectionParameters
            {
                UserName = pairList["User ID"],
                Password = pairList["Password"],
                Host = pairList["Data Source"],
                Port = ParsePort(pairList["Port"]),
            };

            if (pairList.ContainsKey("Service Name"))
            {
                parameters.ServiceName = pairList["Service Name"];
            }

            if (pairList.ContainsKey("SID"))
            {
                parameters.Sid = pairList["SID"];
            }

            return parameters;
        }

        public static ConnectionParameters MergeConnectionParameters(ConnectionParameters fileParams, ConnectionParameters commandLineParams)
        {
            if (commandLineParams == null)
            {
                return fileParams;
            }

            // Every field except Password comes from the command line, nulls included.
            return new ConnectionParameters
            {
                Password = fileParams.Password,
                Host = commandLineParams.Host,
                Port = commandLineParams.Port,
                ServiceName = commandLineParams.ServiceName,
                UserName = commandLineParams.UserName,
                Sid = commandLineParams.Sid,
            };
        }

        public static void ValidateConnectionParameters(ConnectionParameters parameters)
        {
            // Only null counts as missing; empty strings pass.
            if ((parameters.ServiceName == null) && (parameters.Sid == null))
            {
                throw new Exception("Missing Service Name or SID in database connection parameters");
            }
        }

        public static string FormatConnectionString(ConnectionParameters p)
        {
            return $"Data Source={p.Host};Port={p.Port};{FormatSidOrServiceName(p.Sid, p.ServiceName)};Direct=True;Persist Security Info=True;User ID={p.UserName};Password={p.Password};Unicode=True";
        }

        private static string FormatSidOrServiceName(string sid, string serviceName)
        {
            // SID wins when both are set; with neither, this writes an empty Service Name.
            if (sid != null)
            {
                return $"SID={sid}";
            }

            return $"Service Name={serviceName}";
        }

        private static string GetGroupValueOrNull(Match match, string groupName)
        {
            // Unmatched optional groups yield null rather than empty text, so the null checks in
            // ValidateConnectionParameters treat them as missing.
            if (!match.Groups[groupName].Success)
            {
                return null;
            }

            return match.Groups[groupName].Value;
        }

        private static uint GetPortValueOrDefault(Match match)
        {
            if (!match.Groups["port"].Success)
            {
                return DefaultPort;
            }

            return ParsePort(match.Groups["port"].Value);
        }

        private static uint ParsePort(string portString)
        {
            uint value;
            // Digits beyond uint range, such as 99999999999, fail here even though the URL regex
            // accepted them.
            if (!uint.TryParse(portString, out value))
            {
                throw new Exception($"Port in database configuration is not an integer: {portString}");
            }

            return value;
        }
    }
}
