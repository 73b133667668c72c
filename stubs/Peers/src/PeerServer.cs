// Stand-in for the remote peers the service calls (product-master API, promotion-refund service,
// delivery-complaint receiver): the HttpListener loop they share. One request is handled at a time;
// each is recorded with the status it was answered with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Peers
{
    public class ReceivedRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public string Body { get; set; }
        public int StatusCode { get; set; }
    }

    public abstract class PeerServer
    {
        protected class Reply
        {
            public int Status;
            public string ContentType;
            public string Body;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
        }

        protected readonly object Sync = new object();
        readonly HttpListener listener = new HttpListener();
        readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();
        Thread loop;

        /// <summary>Port 0 picks a free port (read it back from Port).</summary>
        protected PeerServer(int port)
        {
            Port = port != 0 ? port : FreePort();
        }

        public int Port { get; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        public IList<ReceivedRequest> Requests { get { lock (Sync) return requests.ToList(); } }

        /// <summary>Writes each handled request (method, path, status, body) to the console.</summary>
        public bool Echo { get; set; }

        public void Start()
        {
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = GetType().Name };
            loop.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
            loop?.Join(5000);
        }

        /// <param name="segments">the path split at '/', empty parts dropped, each unescaped</param>
        protected abstract Reply Handle(ReceivedRequest request, string[] segments, HttpListenerRequest raw);

        protected static Reply Answer(int status, string contentType = null, string body = null) =>
            new Reply { Status = status, ContentType = contentType, Body = body };

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // stopped
                try { Process(context); }
                catch (Exception e) { Console.Error.WriteLine(e); context.Response.Abort(); }
            }
        }

        void Process(HttpListenerContext context)
        {
            var raw = context.Request;
            // A POST/PUT without Content-Length or chunked body: Mono's listener has already
            // answered 411 and closed the response; answer the same elsewhere, and handle nothing.
            if ((raw.HttpMethod == "POST" || raw.HttpMethod == "PUT") && !raw.HasEntityBody && raw.Headers["Content-Length"] == null)
            {
                try { Send(context.Response, Answer(411)); } catch (ObjectDisposedException) { }
                return;
            }
            string body;
            using (var reader = new StreamReader(raw.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var request = new ReceivedRequest
            {
                Method = raw.HttpMethod, Path = Uri.UnescapeDataString(raw.Url.AbsolutePath),
                Query = raw.Url.Query, Body = body
            };
            var segments = raw.Url.AbsolutePath.Split('/').Where(s => s.Length > 0).Select(Uri.UnescapeDataString).ToArray();
            Reply reply;
            lock (Sync)
            {
                reply = Handle(request, segments, raw);
                request.StatusCode = reply.Status;
                requests.Add(request);
            }
            if (Echo) Console.WriteLine($"{request.Method} {request.Path}{request.Query} -> {reply.Status} {request.Body}");
            Send(context.Response, reply);
        }

        static void Send(HttpListenerResponse response, Reply reply)
        {
            response.StatusCode = reply.Status;
            if (reply.ContentType != null) response.ContentType = reply.ContentType;
            foreach (var header in reply.Headers) response.AddHeader(header.Key, header.Value);
            var bytes = Encoding.UTF8.GetBytes(reply.Body ?? "");
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
