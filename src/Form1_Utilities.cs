/*
 * Turns parameter numbers and values, typed as decimal or as hex text, into space-separated "0x.."
 * byte tokens, and turns dash-separated hex text into one "0x.." line per item. AddParamAndValue
 * encodes a parameter number as one to three bytes and a value as one or two bytes, depending on
 * size. It adds type-dependent prefixes only to input given in decimal. ParseParamData walks its
 * input with a countdown whose length is set by each item's first byte. Both are stateless static
 * helpers.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace fenlaria
{
    class Form1_Utilities
    {
        public static string[] AddParamAndValue(string param, string value, basicSetting.dataType DataType = basicSetting.dataType.B)
        {
            string[] output = new string[2];
            // Input whose second character is X is taken as hex already: it is upper-cased and
            // each X turned back into x, so "0x1a" becomes "0x1A", and no W or A prefix is added
            // below.
            if ((param.Length > 2) && (param.Substring(1, 1).ToUpper().Equals("X")))
            {
                param = param.ToUpper().Replace("X", "x");
            }
            else
            {
                // Otherwise param is a space-separated list of decimal numbers, each encoded in
                // turn; an empty token, as from doubled spaces, or a non-numeric one makes
                // Convert.ToInt32 throw FormatException.
                string source = param;
                StringBuilder pParam = new StringBuilder();
                int start = 0;
                bool isEnd = false;
                while (!isEnd)
                {
                    int end;
                    if (source.Contains(" ")) { end = source.IndexOf(" ", start); }
                    else { end = source.Length; }
                    if (end < 0) { end = source.Length; }
                    string paramSingle = source.Substring(start, end - start);
                    if (end == source.Length) { isEnd = true; }
                    else { start = end + 1; }
                    int paramBit = Convert.ToInt32(paramSingle);
                    String str = "";
                    // Above 1023 the number takes three bytes, F8 followed by its high and low
                    // byte: 1500 is 05DC and yields 0xF8 0x05 0xDC.
                    if (paramBit > 1023)
                    {
                        String hex = paramBit.ToString("X4");
                        str = "F8 0x" + hex.Substring(0, 2) + " 0x" + hex.Substring(2, 2);
                    }
                    else if (paramBit > 255)
                    {
                        // From 256 to 1023 the hex digit 1, 2 or 3 picks F0, F1 or F2 and only the
                        // low byte follows: 300 is 012C, giving 0xF0 0x2C.
                        String hex = paramBit.ToString("X4");
                        String f = "";
                        switch (hex.Substring(1, 1))
                        {
                            case "1":
                                f = "F0";
                                break;
                            case "2":
                                f = "F1";
                                break;
                            case "3":
                                f = "F2";
                                break;
                        }
                        str = f + " 0x" + hex.Substring(2, 2);
                    }
                    else
                    {
                        str = paramBit.ToString("X2");
                    }
                    pParam.Append("0x");
                    pParam.Append(str);
                    if (!isEnd) { pParam.Append(" "); }
                    param = pParam.ToString();
                }
                // Type W puts 0xF4 in front; type A wraps the list as 0xF6 ... 0x01; B, the
                // default, leaves it unchanged.
                switch (DataType)
                {
                    case (basicSetting.dataType.W):
                        param = "0xF4 " + param;
                        break;
                    case (basicSetting.dataType.A):
                        param = "0xF6 " + param + " 0x01";
                        break;
                    default:
                        break;
                }
            }

            // Value uses the same hex-text test as param but needs only two characters.
            if ((value.Length >= 2) && (value.Substring(1, 1).ToUpper().Equals("X")))
            {
                value = value.ToUpper().Replace("X", "x");
            }
            else if (value.Length != 0)
            {
                int s = Convert.ToInt32(value);
                // Up to 255 the value is one upper-case byte, so 10 gives 0x0A; from 256 to 65535
                // it is two lower-case bytes, high first, so 1000 gives 0x03 0xe8.
                if (s <= 255)
                {
                    value = "0x" + s.ToString("X2");
                }
                else if (s > 255 && s <= 65535)
                {
                    value = string.Format("0x{0:x2} 0x{1:x2}", (s & 0xff00) >> 8, (s & 0xff));
                }
                // W pads one-byte values to two with a leading 0x00; A prefixes the byte count
                // 0x01 or 0x02. So AddParamAndValue("300", "1000", W) returns { "0xF4 0xF0 0x2C",
                // "0x03 0xe8" }.
                switch (DataType)
                {
                    case (basicSetting.dataType.W):
                        if (s <= 255)
                            value = "0x00 " + value;
                        break;
                    case (basicSetting.dataType.A):
                        if (s <= 255)
                            value = "0x01 " + value;
                        else if (s > 255 && s <= 65535)
                            value = "0x02 " + value;
                        break;
                    default:
                        break;
                }
            }
            else
                value = "";
            output[0] = param;
            output[1] = value;
            return output;
        }
        /// <summary>
        /// Writes one line per item, with each byte prefixed by 0x. An item's length in characters
        /// is set by its first byte: F4 gives 14, F8 gives 11, any other byte starting with
        /// upper-case F gives 8, and any other gives 5. For example, "0A-05-F0-2C-05" becomes "0x0A
        /// 0x05\n0xF0 0x2C 0x05\n". Empty input returns "0x\n".
        /// </summary>
        public static string ParseParamData(string paramData)
        {
            StringBuilder convertData = new StringBuilder();
            convertData.Append("0x");
            int stateCound = 0;
            bool isHex = true;
            for (int i = 0; i < paramData.Length; i++)
            {
                // A dash met between items starts a new output line instead of a new byte.
                if (isHex && paramData.Substring(i, 1).Equals("-"))
                {
                    convertData.Append("\n0x");
                }
                else
                {
                    if (isHex)
                    {
                        // Peeking at i + 1 means an F as the last character throws
                        // ArgumentOutOfRangeException; a lower-case f is counted as an ordinary
                        // 5-character item.
                        if (paramData.Substring(i, 1).Equals("F"))
                        {
                            stateCound = 8;
                            isHex = false;
                            if (paramData.Substring(i + 1, 1).Equals("4"))
                            {
                                stateCound = 14;
                            }
                            if (paramData.Substring(i + 1, 1).Equals("8"))
                            {
                                stateCound = 11;
                            }
                        }
                        else
                        {
                            stateCound = 5;
                            isHex = false;
                        }
                    }
                    if (paramData.Substring(i, 1).Equals("-"))
                    {
                        convertData.Append(" 0x");
                    }
                    else
                    {
                        convertData.Append(paramData.Substring(i, 1));
                    }

                    // When the countdown reaches zero the item is complete and the next character
                    // is treated as an item boundary again.
                    stateCound--;
                    if (stateCound == 0)
                        isHex = true;
                }
            }
            convertData.Append("\n");
            return convertData.ToString();
        }
    }
}
