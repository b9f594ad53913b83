/*
 * Checks how Validation.Val reads a number: white space is skipped, one sign and digits with one
 * dot are read up to any other character, and an E or D exponent may follow. No number, null or an
 * overflow gives zero.
 */
using Xunit;

namespace TypingManiaUtility.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void ReadsNumbersTheWayVb6ValDoes()
        {
            Assert.Equal(12.345, Validation.Val("12.345"), 10);
            Assert.Equal(-150.0, Validation.Val("-1.5e2"), 10);
            Assert.Equal(0.05, Validation.Val("  0.05"), 10);
        }

        [Theory]
        [InlineData(" \u3000\t\r\n7", 7.0)]   // white space before the number
        [InlineData("1 2", 12.0)]             // and inside it
        [InlineData("+5", 5.0)]
        [InlineData("--1", 0.0)]              // one sign only
        [InlineData("100", 100.0)]            // zeros after a digit count
        [InlineData("1.2.3", 1.2)]            // a second dot ends the number
        [InlineData("12abc", 12.0)]           // any other character ends it
        public void ReadsSignDigitsAndDotUpToTheFirstOtherCharacter(string text, double expected)
        {
            // The tolerance of 10 decimal places lets results scaled by powers of ten pass despite
            // small binary rounding errors.
            Assert.Equal(expected, Validation.Val(text), 10);
        }

        [Theory]
        [InlineData("1.5e-2", 0.015)]
        [InlineData("1.5D2", 150.0)]
        [InlineData("2E+1", 20.0)]
        [InlineData("3d 1", 30.0)]
        public void ReadsTheExponentShiftedByTheDigitsAfterTheDot(string text, double expected)
        {
            // For "1.5e-2", the digits 15 have one place after the dot, so the value is 15 ×
            // 10^(−2−1) = 0.015.
            Assert.Equal(expected, Validation.Val(text), 10);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData(" \t")]
        [InlineData("1e400")]                 // overflow to infinity
        public void GivesZeroForNoNumberOrAnOverflow(string text)
        {
            // This is an exact comparison, so "1e400" must come out as zero rather than infinity.
            Assert.Equal(0.0, Validation.Val(text));
        }

        [Fact]
        public void ReadsACharAndAnObject()
        {
            Assert.Equal(7, Validation.Val('7'));
            Assert.Equal(0, Validation.Val('a'));
            Assert.Equal(0.0, Validation.Val((object)null));
            Assert.Equal(42.0, Validation.Val((object)42));
        }
    }
}
