using System;
using System.Windows.Forms;
using TypingManiaUtility;

namespace Example
{
    /// <summary>
    /// For each argument, prints its Val and its reverse-conversion candidates through the IME of a text box.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            using (TextBox textBox = new TextBox())
            {
                foreach (string arg in args)
                {
                    string[] candidates = KanaConversion.GetReverseConversion(arg, textBox.Handle);
                    Console.WriteLine("{0}: Val {1}, candidates: {2}", arg, Validation.Val(arg),
                        candidates == null ? "none" : string.Join(", ", candidates));
                }
            }
        }
    }
}
