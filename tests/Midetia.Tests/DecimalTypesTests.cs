/*
 * Checks rounding and invariant text of the two- and three-decimal types. Casts round half away
 * from zero, so 1.235 gives 1.24, -1.235 gives -1.24 and 0.0005 gives 0.001.
 */
using System.Globalization;
using System.Threading;
using Midetia.Types;
using Xunit;

namespace Midetia.Tests
{
    public class DecimalTypesTests
    {
        [Fact]
        public void Decimal2_and_Decimal3_round_half_away_from_zero()
        {
            Assert.Equal(1.24m, (decimal)(Decimal2)1.235m);
            Assert.Equal(-1.24m, (decimal)(Decimal2)(-1.235m));
            Assert.Equal(0.001m, (decimal)(Decimal3)0.0005m);
        }

        [Fact]
        public void Full_precision_text_is_invariant_with_fixed_decimals_in_any_culture()
        {
            // pl-PL writes a decimal comma, so the dot expected below shows that the text ignores
            // the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");

            Assert.Equal("12.50", ((Decimal2)12.5m).ToFullPrecisionInvariantString());
            Assert.Equal("-0.130", ((Decimal3)(-0.13m)).ToFullPrecisionInvariantString());
            Assert.Equal(12.5m, (decimal)Decimal2.ParseInvariant("12.5"));
        }
    }
}
