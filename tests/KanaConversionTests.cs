/*
 * Checks that KanaConversion.GetReverseConversion gives the hiragana reading of katakana text
 * through the IME of a text box's window, and null for empty text or a zero handle.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace TypingManiaUtility.Tests
{
    public class KanaConversionTests
    {
        [Fact]
        public void GivesTheReadingOfATextThroughTheImeOfAWindow()
        {
            // Reading Handle gives the IME a real window to work with.
            using (TextBox textBox = new TextBox())
            {
                Assert.Equal(new[] { "かたかな" }, KanaConversion.GetReverseConversion("カタカナ", textBox.Handle));
                Assert.Null(KanaConversion.GetReverseConversion("", textBox.Handle));
            }
        }

        [Fact]
        public void GivesNullWithoutAWindow()
        {
            Assert.Null(KanaConversion.GetReverseConversion("カタカナ", IntPtr.Zero));
        }
    }
}
