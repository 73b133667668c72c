/*
 * Two unit tests: one builds an Autofac container from CoreServiceModule and checks that
 * ConfigVariablesExpander replaces a %NAME% that is set in the environment while leaving an unset
 * one untouched; the other pins down BorlandDateTime conversions.
 */
using System;
using Autofac;
using CoreService.Utils;
using CoreService.Utils.Config;
using CoreService.Utils.Contract.DateTimeTools;
using Xunit;

namespace CoreService.Tests
{
    public class ConfigAndDatesTests
    {
        [Fact]
        public void Config_values_get_environment_variables_expanded()
        {
            Environment.SetEnvironmentVariable("CS_TEST_HOST", "db.local");
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreServiceModule());
            var expander = builder.Build().Resolve<ConfigVariablesExpander>();

            Assert.Equal("host=db.local;x=%CS_TEST_UNSET%", expander.Expand("host=%CS_TEST_HOST%;x=%CS_TEST_UNSET%"));
        }

        [Fact]
        public void Borland_day_numbers_convert_both_ways()
        {
            var endOfDay = new DateTime(2026, 3, 1, 23, 59, 59, 999);

            // Noon on 1900-01-01 gives 2.5, two whole days plus half a day, so the expected values
            // put day 0 at 1899-12-30.
            Assert.Equal(2.5, BorlandDateTime.ToBorlandDateTime(new DateTime(1900, 1, 1, 12, 0, 0)));
            // ToBorlandDate keeps whole days only: one millisecond before midnight still gives
            // 46082.
            Assert.Equal(46082, BorlandDateTime.ToBorlandDate(endOfDay));
            // The round trip must return the same DateTime, milliseconds included.
            Assert.Equal(endOfDay, BorlandDateTime.FromBorlandDateTime(BorlandDateTime.ToBorlandDateTime(endOfDay)));
        }
    }
}
