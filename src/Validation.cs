/*
 * Converts text to a double in the manner of Visual Basic's Val: it reads the leading part that
 * forms a number and ignores the rest. The string overload skips whitespace, including the
 * full-width space, and takes an optional sign. It collects digits, with at most one decimal
 * point, into an integer mantissa, then reads an optional exponent started by e, E, d or D and
 * scales by a power of ten. Null input, input that is all whitespace, and infinite results all
 * give 0. The char and object overloads turn their argument into a string and call the string
 * overload.
 */
using System;

namespace TypingManiaUtility
{
    /// <summary>
    /// このクラスのメソッドを使うと、すべてのアプリケーションで Microsoft Visual Basic 6.0 のように、
    /// 文字列と同時に数値の変換も実行できます。
    /// </summary>
    public sealed class Validation
    {
        /// <summary>
        /// 文字列を数値に変換します。
        /// </summary>
        /// <param name="stTarget">数値に変換する文字列</param>
        public static double Val(string stTarget)
        {
            if (stTarget == null)
            {
                return 0.0;
            }

            int i;
            int l = stTarget.Length;

            // i ends on the first character that is not a space, full-width space, tab or line
            // break, or at the end of the string.
            for (i = 0; i < l; i++)
            {
                switch (stTarget[i])
                {
                    case ' ':
                    case '　':
                    case '\t':
                    case '\n':
                    case '\r':
                        continue;
                }

                break;
            }

            if (i >= l)
            {
                return (0.0);	/* It was all white space.  Return zero. */
            }

            /* Check for leading sign.
			 */
            bool m = false;
            // Only one sign is read, and only directly after the leading whitespace.
            switch (stTarget[i])
            {
                case '-':
                    m = true;
                    i++;
                    break;
                case '+':
                    i++;
                    break;
            }

            int n = 0;	// 小数点の右側にある数字の数
            int u = 0;	// 小数点の位置
            double dValue = 0;	// 暫定値
            bool bDot = false;	// 小数点が来たら真になるフラグ
            bool bE = false;		// ｅが来たら真になるフラグ

            // Digits build dValue as a whole number with the point ignored, and whitespace inside
            // is skipped, so "1 2" reads as 12. A second point, an exponent letter or any other
            // character ends the loop.
            while (i < l)
            {
                char ch = stTarget[i];

                switch (ch)
                {
                    case ' ':
                    case '　':
                    case '\t':
                    case '\n':
                    case '\r':
                        i++;
                        continue;
                }

                if (ch == '0')
                {
                    i++;
                    // Zeros before the first nonzero digit or the point are neither counted nor
                    // added, so n counts only significant digits. For "0.05": n ends at 2, dValue
                    // at 5.
                    if (n != 0 || bDot)
                    {
                        n++;
                        dValue = (dValue * 10) + double.Parse(ch.ToString());	// 0の場合
                    }
                    continue;
                }

                if (ch >= '1' && ch <= '9')
                {
                    i++;
                    n++;
                    dValue = (dValue * 10) + double.Parse(ch.ToString());
                    continue;
                }

                // 小数点の処理
                if (ch == '.')
                {
                    i++;
                    if (bDot == true) break;
                    bDot = true;
                    // u stores the number of digits counted before the point, so n minus u later
                    // gives the digits after it.
                    u = n;
                    continue;
                }

                // eの処理
                if (ch == 'e' || ch == 'E' || ch == 'd' || ch == 'D')
                {
                    bE = true;
                    i++;
                    break;
                }

                break;
            }

            int ti = 0;
            if (bDot == true)
            {
                // ti is the number of digits after the point: "10.5" gives n=3, u=2, ti=1.
                ti = n - u;
            }

            if (bE == true)
            {
                bool bSign = false;	// 指数の正負の指定があったらtrueになるフラグ
                bool bNeg = false;	// 指数の正負を決定するフラグ

                double dInt = 0;	// 暫定値

                // Exponent digits build dInt, and one + or - anywhere among them sets its sign. A
                // second sign or any other character stops the loop.
                while (i < l)
                {
                    char ch = stTarget[i];

                    switch (ch)
                    {
                        case ' ':
                        case '　':
                        case '\t':
                        case '\n':
                        case '\r':
                            i++;
                            continue;
                    }

                    if (ch >= '0' && ch <= '9')
                    {
                        dInt = (dInt * 10) + double.Parse(ch.ToString());
                        i++;
                        continue;
                    }

                    if (ch == '+')
                    {
                        if (bSign == true) break;
                        bSign = true; i++;
                        continue;
                    }
                    if (ch == '-')
                    {
                        if (bSign == true) break;
                        bSign = true; bNeg = true; i++;
                        continue;
                    }

                    break;
                }

                // The point shift is folded into the exponent. For 1.5e2, dValue=15 and ti=1, so
                // dInt=2-1=1 and the result is 150. For 1.5e-2, dInt=2+1=3, giving 15×10^-3=0.015.
                if (bNeg == true)
                {
                    dInt = dInt + ti;
                    dValue = dValue * Math.Pow(10, -dInt);
                }
                else
                {
                    dInt = dInt - ti;
                    dValue = dValue * Math.Pow(10, dInt);
                }
            }
            else if (bDot == true && ti != 0)
            {
                // With no exponent, the whole-number mantissa is divided back down: 105 / 10^1 =
                // 10.5.
                dValue = dValue / Math.Pow(10, ti);
            }

            /* Check for infinity; an infinite value is returned as zero.
			 */
            if (double.IsInfinity(dValue))
            {
                return 0;
            }

            /* Take care of the sign and return.
			 */
            return ((m == true) ? -dValue : dValue);
        }

        /// <summary>
        /// 文字 (Char 型) を数値に変換します。<br />
        /// Val(Asc("1")) → 1 も可能。<br />
        /// </summary>
        /// <param name="chTarget">変換する文字。</param>
        public static int Val(char chTarget)
        {
            // The char is parsed as a one-character string, and the cast truncates the double
            // toward zero; '7' gives 7 and a non-digit gives 0.
            return (int)Val(chTarget.ToString());
        }

        /// <summary>
        /// オブジェクト型を文字列にして、さらに Double 型に変換します。<br />
        /// 変換できない場合は 0。
        /// </summary>
        /// <param name="oTarget">数値に変換するオブジェクト</param>
        public static double Val(object oTarget)
        {
            // The object is parsed from its ToString text, and null gives 0 without calling it.
            if (oTarget != null)
            {
                return Val(oTarget.ToString());
            }

            return 0;
        }

    }
}
