/*
 * Asks the input method editor of a window for the reverse-conversion candidates of a string and
 * returns them as a string array. GetReverseConversion gets the window's input context and the
 * current thread's keyboard layout. It calls ImmGetConversionList once to learn the buffer size
 * and again to fill the buffer, reads the CANDIDATELIST header from that buffer, and decodes the
 * strings that start at its offset. Whenever a context was obtained, it is released before the
 * method returns.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TypingManiaUtility
{
    /// <summary>
    /// このクラスのメソッドを使うと、辞書に登録された内容から、入力された文字の候補を表示させることができます。<br />
    /// Add-INに依存しないものの、入力が非常に重いので、当分は実装を見送る方向で。<br />
    /// </summary>
    public static class KanaConversion
    {

        [DllImport("Imm32.dll", EntryPoint = "ImmGetContext")]
        private static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("User32.dll", EntryPoint = "GetKeyboardLayout")]
        private static extern IntPtr GetKeyboardLayout(int idThread);

        /// <summary>
        /// API を使用して、入力した文字の候補を取得するための LPCANDIDATELIST 構造体です。<br />
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class CANDIDATELIST
        {
            /// <summary>
            /// Fields follow the header order of the Win32 CANDIDATELIST; only dwOffset is read
            /// here, as the byte offset from the buffer start to the first candidate string.
            /// </summary>
            public int dwSize;
            public int dwStyle;
            public int dwCount;
            public int dwSelection;
            public int dwPageStart;
            public int dwPageSize;
            public int dwOffset;
        }

        [DllImport("Imm32.dll", EntryPoint = "ImmGetConversionList")]
        private static extern int ImmGetConversionList(IntPtr hKL, IntPtr hIMC, string lpSrc, IntPtr lpDst, int dwBufLen, int uFlag);

        [DllImport("Imm32.dll", EntryPoint = "ImmReleaseContext")]
        private static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);

        /// <summary>
        /// Passed as uFlag so the IME returns reverse-conversion candidates instead of normal
        /// conversion results.
        /// </summary>
        private const int GCL_REVERSECONVERSION = 0x2;

        /// <summary>
        /// 逆変換の候補を取得します。<br />
        /// </summary>
        /// <param name="AText">逆変換をおこなう文字列</param>
        /// <param name="AHwnd">IME の操作をさせるテキストボックスなどの、フォームのハンドル</param>
        /// <returns>文字列配列が返ります。逆変換する文字列が空などで候補がない場合は null になります。</returns>
        public static string[] GetReverseConversion(string AText, IntPtr AHwnd)
        {
            string[] replies = null;

            // Both handles must be non-zero for a lookup, so a window with no input context yields
            // null.
            IntPtr hIMC = ImmGetContext(AHwnd);
            IntPtr hKL = GetKeyboardLayout(0);

            if (hIMC != IntPtr.Zero && hKL != IntPtr.Zero)
            {
                CANDIDATELIST candList = new CANDIDATELIST();

                // 引数 AText に対しての候補がいくつあるのかを取得
                int size = ImmGetConversionList(hKL, hIMC, AText, IntPtr.Zero, 0, GCL_REVERSECONVERSION);

                // The first call passes a null buffer and zero length, and the return value is the
                // byte size the second call needs; zero means no candidates, so replies stays
                // null.
                if (size > 0)
                {
                    // 候補を取得
                    IntPtr buffer = Marshal.AllocHGlobal(size);
                    ImmGetConversionList(hKL, hIMC, AText, buffer, size, GCL_REVERSECONVERSION);
                    // バッファから構造体へコピー
                    Marshal.PtrToStructure(buffer, candList);
                    // 候補文字列の取り出し
                    byte[] bufArr = new byte[size];
                    Marshal.Copy(buffer, bufArr, 0, size);    // バッファからマネージ配列へコピー
                    Marshal.FreeHGlobal(buffer);    // バッファを解放
                    int i = candList.dwOffset;
                    // The declaration marshals strings as ANSI, so the candidate bytes are decoded
                    // with the default encoding to match. Candidates sit back to back, each ending
                    // in a zero character: two candidates A and B read as A\0B\0\0, which is
                    // trimmed to A\0B and split into two entries.
                    string candStr = Encoding.Default.GetString(bufArr, i, bufArr.Length - i);

                    candStr = Regex.Replace(candStr, "\\0+$", "");  // 文字列終端の \0 を削除
                    replies = candStr.Split("\0".ToCharArray());    // NULL で区切る
                }
            }

            if (hIMC != IntPtr.Zero)
            {
                // This also runs when no candidates were found, so a context taken above is never
                // left held.
                ImmReleaseContext(AHwnd, hIMC);
            }

            return replies;
        }

    }
}
