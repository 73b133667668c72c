using System;
using System.Configuration;
using Midetia.Server.Configuration;
using Xunit;

namespace Midetia.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void App_config_value_is_read_with_environment_variables_and_a_missing_key_fails()
        {
            Environment.SetEnvironmentVariable("TEST_PORT", "8123");
            IConfiguration configuration = new AppConfiguration();

            Assert.Equal("http://127.0.0.1:8123/", configuration.GetValue<string>("ServiceStackHostUrl"));
            Assert.Throws<ConfigurationErrorsException>(() => configuration.GetValue<bool>("NoSuchKey"));
        }
    }
}
