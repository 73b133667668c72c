/*
 * Tests reading settings from App.config and from a plugin's own configuration file, then handing
 * them to constructor parameters through Autofac registrations. Endpoint is the target type.
 * FixedPath points EndpointPlugin's configuration at a temporary file instead of the file name in
 * its attribute.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Autofac;
using Midetia.Server.Configuration;
using Midetia.Server.Configuration.PluginConfigurations;
using Xunit;

namespace Midetia.Tests
{
    public class Endpoint
    {
        public Endpoint(IList<int> ports, string host)
        {
            Ports = ports;
            Host = host;
        }

        public IList<int> Ports { get; private set; }

        public string Host { get; private set; }
    }

    [PluginConfigurationFile("Endpoint.config")]
    public class EndpointPlugin : PluginLoadingTests.TestPlugin
    {
    }

    public class ConfigurationTests
    {
        private class FixedPath : IPluginConfigurationPathProvider<EndpointPlugin>
        {
            public string File;

            public string GetConfigurationFile() { return File; }
        }

        [Fact]
        public void App_config_value_is_read_with_environment_variables_and_a_missing_key_fails()
        {
            // The expected URL shows that the ServiceStackHostUrl value takes its port from this
            // environment variable.
            Environment.SetEnvironmentVariable("TEST_PORT", "8123");
            IConfiguration configuration = new AppConfiguration();

            Assert.Equal("http://127.0.0.1:8123/", configuration.GetValue<string>("ServiceStackHostUrl"));
            // A missing key throws rather than giving a default.
            Assert.Throws<ConfigurationErrorsException>(() => configuration.GetValue<bool>("NoSuchKey"));
        }

        [Fact]
        public void Type_matched_registrations_give_a_list_to_the_list_parameter_through_the_converter()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(new AppConfiguration()).As<IConfiguration>();
            // App.config's Ports value becomes the list [80, 443] for the IList<int> parameter,
            // and Host fills the string parameter.
            builder.RegisterType<Endpoint>().WithListOfParametersFromConfiguration(0, "Ports").WithParameterFromConfiguration("", "Host");
            using (var container = builder.Build())
                Assert.Equal(new[] { 80, 443 }, container.Resolve<Endpoint>().Ports);

            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            // The list text has a space after the comma, and parsing still yields 80 and 443.
            File.WriteAllText(file, "<configuration><appSettings><add key=\"Ports\" value=\"80, 443\" /><add key=\"Host\" value=\"localhost\" />" +
                                    "</appSettings></configuration>");
            var pluginConfiguration = new PluginConfiguration<EndpointPlugin>(new FixedPath { File = file });
            var plugin = new EndpointPlugin();
            builder = new ContainerBuilder();
            builder.RegisterInstance(pluginConfiguration).As<IPluginConfiguration<EndpointPlugin>>();
            // Each converter runs on the parsed values: ports 80 and 443 become 81 and 444, and
            // "localhost" becomes "LOCALHOST".
            builder.RegisterType<Endpoint>().WithListOfParametersFromPluginConfiguration(plugin, 0, "Ports", port => port + 1)
                .WithParameterFromPluginConfiguration(plugin, "", "Host", host => host.ToUpper());
            using (var container = builder.Build())
            {
                var endpoint = container.Resolve<Endpoint>();
                Assert.Equal(new[] { 81, 444 }, endpoint.Ports);
                Assert.Equal("LOCALHOST", endpoint.Host);
            }

            int number;
            // "localhost" cannot be read as an int, so TryGetValue reports false instead of
            // throwing.
            Assert.False(pluginConfiguration.TryGetValue("Host", out number));
        }
    }
}
