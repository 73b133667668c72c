/*
 * Hosts ServiceStack REST services in-process and calls them over HTTP. The fixture builds one
 * Autofac container from the core, plugin and REST modules plus two routes, then activates the
 * plugin, which makes the host answer at BaseUrl. xUnit shares this fixture across the test class
 * and disposes it afterwards. EchoService throws on request, so the tests can see how each
 * exception type becomes an HTTP status and an error body.
 */
using System;
using System.IO;
using System.Net;
using Autofac;
using CoreService.RestServices;
using CoreService.Utils.Contract.Exceptions;
using Midetia.Server;
using Midetia.Server.AccessRights;
using Midetia.Server.ServiceStack.Host;
using Midetia.Server.ServiceStack.Registrations;
using ServiceStack.ServiceHost;
using Xunit;

namespace CoreService.Tests
{
    public class EchoRequest
    {
        public string Name { get; set; }

        public int Fail { get; set; }
    }

    public class EchoResponse
    {
        public string Greeting { get; set; }
    }

    public class EchoService : IService
    {
        [AllowAnonymousAccess]
        public object Get(EchoRequest request)
        {
            // Fail comes from the query string: 1 raises an HttpRuntimeException with 409
            // Conflict, and 2 raises a plain RuntimeException, which the host turns into 500; any
            // other value answers normally.
            if (request.Fail == 1)
                throw new HttpRuntimeException(HttpStatusCode.Conflict, "Name {0} is taken", request.Name);
            if (request.Fail == 2)
                throw new RuntimeException("Broken {0}", request.Name);
            return new EchoResponse { Greeting = "Hello " + request.Name };
        }
    }

    public class EchoAnyRequest
    {
        public string Name { get; set; }
    }

    /// <summary>A catch-all handler on a path that shares its prefix with EchoService's.</summary>
    public class EchoAnyService : IService
    {
        [AllowAnonymousAccess]
        public object Any(EchoAnyRequest request)
        {
            return new EchoResponse { Greeting = "Hi " + request.Name };
        }
    }

    public sealed class RestHostFixture : IDisposable
    {
        private readonly IContainer container;
        private readonly ServiceStackPlugin plugin = new ServiceStackPlugin();

        public RestHostFixture()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule());
            foreach (var module in plugin.GetAutofacModules())
                builder.RegisterModule(module);
            builder.RegisterModule(new CoreRestServicesModule());
            // Both routes start with /echo; the request to /echo/any/Cy checks that this path
            // reaches EchoAnyService and its "Hi" greeting, not EchoService.
            builder.RegisterServiceStackRestOperationsFor<EchoAnyService>().Get<EchoAnyRequest>("/echo/any/{Name}");
            builder.RegisterServiceStackRestOperationsFor<EchoService>().Get<EchoRequest>("/echo/{Name}");
            container = builder.Build();
            // Activation comes after Build because the plugin takes the finished container.
            plugin.Activate(container);
        }

        public void Dispose()
        {
            // The plugin is deactivated before the container it was given is disposed.
            plugin.Deactivate(container);
            container.Dispose();
        }
    }

    public class RestHostTests : IClassFixture<RestHostFixture>
    {
        private const string BaseUrl = "http://127.0.0.1:18089";

        private static HttpWebResponse Get(string path, string accept)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.Accept = accept;
            // Error statuses make GetResponse throw; when the server did answer, its response is
            // returned so the tests can read the status and body. A failure with no response, such
            // as a refused connection, still throws.
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return (HttpWebResponse)e.Response;
            }
        }

        private static string Body(HttpWebResponse response)
        {
            // Disposing the response releases its connection, so each response can be read only
            // once.
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void Registered_route_reaches_the_service_and_answers_as_json_and_xml()
        {
            Assert.Contains("\"Greeting\":\"Hello Ann\"", Body(Get("/echo/Ann", "application/json")));
            Assert.Contains("<Greeting>Hello Bob</Greeting>", Body(Get("/echo/Bob", "application/xml")));
            Assert.Contains("\"Greeting\":\"Hi Cy\"", Body(Get("/echo/any/Cy", "application/json")));
        }

        [Fact]
        public void Service_exceptions_come_back_with_their_status_and_an_error_body()
        {
            var conflict = Get("/echo/Ann?Fail=1", "application/json");
            Assert.Equal(HttpStatusCode.Conflict, conflict.StatusCode);
            Assert.Contains("\"Code\":\"HttpRuntimeException\",\"Message\":\"Name Ann is taken\"", Body(conflict));

            var broken = Get("/echo/Ann?Fail=2", "application/json");
            Assert.Equal(HttpStatusCode.InternalServerError, broken.StatusCode);
            Assert.Contains("\"Message\":\"Broken Ann\"", Body(broken));

            Assert.Equal(HttpStatusCode.NotFound, Get("/nowhere", "application/json").StatusCode);
        }
    }
}
