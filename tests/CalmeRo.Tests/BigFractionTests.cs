/*
 * Pins the exact rational number type. It covers which texts it reads and as what fraction, how
 * each output format prints, and round trips through the formats the app lists. It also covers
 * exact arithmetic that leaves operands and shared constants unchanged, the results of division by
 * zero and NaN, and conversion between fractions and repeating decimals. Read fails the test,
 * naming the text, when parsing does not succeed.
 */
using System.Globalization;
using CYNERO.Math.BigFraction;
using Xunit;

namespace CalmeRo.Tests
{
    public class BigFractionTests
    {
        static BigReal Read(string text)
        {
            Assert.True(BigReal.TryParse(text, out BigReal value), text);
            return value;
        }

        /// <summary>
        /// Worked cases: "5 8/9" is 45/9 + 8/9 = 53/9, and "-0.32[1]" repeats the 1, so it is
        /// -(288/900 + 1/900) = -289/900. Likewise "3.1[4]e+01" is 31.444… = 31 + 4/9 = 283/9.
        /// </summary>
        [Theory]
        [InlineData("12", "12")]
        [InlineData("-3.14", "-157/50")]
        [InlineData(".08", "2/25")]
        [InlineData("-9.01E-5", "-901/10000000")]
        [InlineData("-4/3", "-4/3")]
        [InlineData("5 8/9", "53/9")]
        [InlineData("- 1 2/7", "-9/7")]
        [InlineData(".[6]", "2/3")]
        [InlineData("-0.32[1]", "-289/900")]
        [InlineData("3.1[4]e+01", "283/9")]
        [InlineData("-1.[6]e-1", "-1/6")]
        [InlineData("-½", "-1/2")]
        [InlineData("⅑", "1/9")]
        public void ParsesEveryInputForm(string text, string fraction)
        {
            Assert.Equal(fraction, Read(text).ToString(BigReal.Format.Fraction));
        }

        [Fact]
        public void ParsesConstantsAndRefusesBadText()
        {
            // The constants print with 30 significant digits, the last one rounded.
            Assert.Equal("3.14159265358979323846264338328", Read("π").ToString(BigReal.Format.Decimal));
            Assert.Equal("-2.71828182845904523536028747135", Read("-ℯ").ToString(BigReal.Format.Decimal));
            // Empty text, a lone sign, a second point, a fraction with no denominator, and null
            // are all refused.
            foreach (var bad in new[] { "", "abc", "-", "1.2.3", "1/", null })
                Assert.False(BigReal.TryParse(bad, out _));
        }

        /// <summary>
        /// In these cases 22/7 as Decimal is 3.142857… cut to 30 significant digits, the 30th
        /// rounded up from 5 to 6. AutoRepeatNumber writes 1/7 with an exponent but 22/7 without.
        /// MixedNumber leaves out a zero fraction (30/10) and a zero whole part (3/8). Automatic
        /// keeps 22/7 as a fraction but 58.44 as a decimal.
        /// </summary>
        [Theory]
        [InlineData("22/7", BigReal.Format.Number, "3")]
        [InlineData("-500", BigReal.Format.Exponent, "-5e+2")]
        [InlineData("-500", BigReal.Format.Exponent | BigReal.Format.UpperCase, "-5E+2")]
        [InlineData("-1/6", BigReal.Format.RepeatingDecimal, "-0.1[6]")]
        [InlineData("-1/6", BigReal.Format.RepeatingInExponent, "-1.[6]e-1")]
        [InlineData("1/7", BigReal.Format.AutoRepeatNumber, "1.[428571]e-1")]
        [InlineData("1/7", BigReal.Format.AutoRepeatNumber | BigReal.Format.UpperCase, "1.[428571]E-1")]
        [InlineData("22/7", BigReal.Format.AutoRepeatNumber, "3.[142857]")]
        [InlineData("9/6", BigReal.Format.Fraction, "3/2")]
        [InlineData("-22/7", BigReal.Format.MixedNumber, "-3 1/7")]
        [InlineData("30/10", BigReal.Format.MixedNumber, "3")]
        [InlineData("3/8", BigReal.Format.MixedNumber, "3/8")]
        [InlineData("22/7", BigReal.Format.Decimal, "3.14285714285714285714285714286")]
        [InlineData("22/7", BigReal.Format.Automatic, "22/7")]
        [InlineData("58.44", BigReal.Format.Automatic, "58.44")]
        [InlineData("1e40", BigReal.Format.Automatic | BigReal.Format.UpperCase, "1E+40")]
        public void PrintsEachFormat(string value, BigReal.Format format, string expected)
        {
            Assert.Equal(expected, Read(value).ToString(format));
        }

        [Fact]
        public void EveryListedFormatParsesBack()
        {
            foreach (var value in new[] { "-1/6", "22/7", "-500", "3/8", "1000/3", "-0.0000901", "12" })
                foreach (var format in BigRealStatic.ListFormat)
                {
                    // Every listed format must print text that reads back and then prints the same
                    // again.
                    var printed = Read(value).ToString(format.Format);
                    var back = Read(printed);
                    Assert.Equal(printed, back.ToString(format.Format));
                    // The fraction and repeating forms are exact.
                    if ((format.Format & (BigReal.Format.Repeating | BigReal.Format.Fraction | BigReal.Format.MixedNumber)) != 0)
                        Assert.Equal(Read(value).ToString(BigReal.Format.Fraction), back.ToString(BigReal.Format.Fraction));
                }
        }

        [Fact]
        public void ArithmeticIsExactAndLeavesOperandsAlone()
        {
            var third = new BigReal(1, 3);
            Assert.Equal("1", (third + new BigReal(2, 3)).ToString(BigReal.Format.Fraction));
            Assert.Equal("-1/3", (third - new BigReal(2, 3)).ToString(BigReal.Format.Fraction));
            Assert.Equal("2/9", (third * new BigReal(2, 3)).ToString(BigReal.Format.Fraction));
            Assert.Equal("1/2", third.Divide(new BigReal(2, 3)).ToString(BigReal.Format.Fraction));
            // A power of -2 inverts and squares: (1/3)^-2 = 3² = 9.
            Assert.Equal("9", (third ^ -2).ToString(BigReal.Format.Fraction));
            // Invert and the operators return new values, so third still prints 1/3 afterwards.
            Assert.Equal("3", third.Invert(true).ToString(BigReal.Format.Fraction));
            Assert.Equal("1/3", third.ToString(BigReal.Format.Fraction));
            // 0.1 is held exactly, so times 3 gives 0.3 with no binary rounding error.
            Assert.Equal("0.3", (Read("0.1") * 3).ToString(BigReal.Format.Automatic));
            // One third made from a value read as "1.0" prints under Automatic as a 30-digit
            // decimal, not as 1/3.
            Assert.Equal("0.333333333333333333333333333333", (Read("1.0") / 3).ToString(BigReal.Format.Automatic));

            // Setting A on what Abs returns for Zero must leave the shared Zero constant at 0.
            BigReal.Abs(BigReal.Zero).A = 5;
            Assert.Equal(0, BigReal.Zero.Sign);
        }

        [Fact]
        public void DivisionByZeroAndNaNGiveConstants()
        {
            var info = NumberFormatInfo.CurrentInfo;
            // Infinities print with the current culture's infinity symbols.
            Assert.Equal(info.PositiveInfinitySymbol, (BigReal.One / 0).ToString());
            Assert.Equal(info.NegativeInfinitySymbol, ((BigReal)(-2) / 0).ToString());
            Assert.True((BigReal.Zero / 0).IsNan);
            Assert.True((BigReal.NaN + 1).IsNan);
            // 1 divided by positive infinity is 0.
            Assert.Equal("0", (BigReal.One / (BigReal.One / 0)).ToString());
        }

        [Fact]
        public void FractionsBecomeRepeatingDecimalsAndBack()
        {
            // ConvertFraction returns the digit form and also passes out a value through its out
            // argument; for the terminating 5/2 that value is exactly 5/2.
            var terminating = RepeatingDecimal.ConvertFraction(new BigReal(5, 2), RepeatingDecimal.RepeatingFormat.REPEAT_YES, out BigReal half);
            Assert.Equal("2.5", terminating.ToDecimalString());
            Assert.Equal("5/2", half.ToString(BigReal.Format.Fraction));

            // For -1/7 the six digits 142857 repeat. The out value prints as a 30-digit decimal,
            // while casting the repeating form itself back gives exactly -1/7.
            var repeating = RepeatingDecimal.ConvertFraction(new BigReal(-1, 7), RepeatingDecimal.RepeatingFormat.REPEAT_YES, out BigReal seventh);
            Assert.Equal("-0.[142857]", repeating.ToDecimalString());
            Assert.Equal("-0.142857142857142857142857142857", seventh.ToString(BigReal.Format.Decimal));
            Assert.Equal("-1/7", ((BigReal)repeating).ToString(BigReal.Format.Fraction));

            // With REPEAT_NONE the digits stop after 32 decimals with no repeat mark, and the out
            // value prints rounded to 30 significant digits.
            var cut = RepeatingDecimal.ConvertFraction(new BigReal(22, 7), RepeatingDecimal.RepeatingFormat.REPEAT_NONE, out BigReal rounded);
            Assert.Equal("3.14285714285714285714285714285714", cut.ToDecimalString());
            Assert.Equal("3.14285714285714285714285714286", rounded.ToString(BigReal.Format.Decimal));
        }
    }
}
