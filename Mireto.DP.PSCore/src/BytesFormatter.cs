using System;
using Mireto.DP.PSCore.Localization;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// Represents a bytes formatter. 
    /// </summary>
    public class BytesFormatter : IFormatProvider, ICustomFormatter
    {
        private const double SWITCH_COUNT_NUMBER = 1024;

        /// <summary>
        /// Gets custom formatter object.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType != typeof(ICustomFormatter))
            {
                // Avoid using of default formatter
                return null;
            }
            return this;
        }

        /// <summary>
        /// Converts bytes to text depending on bytes count.
        /// </summary>
        /// <param name="arg">The bytes count.</param>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Any format other than "NP" gives two fixed decimals; "NP" drops trailing zeros.
            bool padded = format != "NP";
            double val = Convert.ToDouble(arg);
            string res = GetString(padded, val, BytesFormatterRes.Bytes);
            // Each step divides by 1024 and moves up a unit only when the quotient is above 1. For
            // example, 3,145,728 gives 3072 KB, then 3 MB, then about 0.003 GB, so "3.00" MB is
            // kept. Exactly 1024 bytes stays in bytes, because 1 is not above 1.
            val /= SWITCH_COUNT_NUMBER;
            if (val > 1)
            {
                res = GetString(padded, val, BytesFormatterRes.Kilo_Bytes);
            }
            val /= SWITCH_COUNT_NUMBER;
            if (val > 1)
            {
                res = GetString(padded, val, BytesFormatterRes.Mega_Bytes);
            }
            val /= SWITCH_COUNT_NUMBER;
            if (val > 1)
            {
                res = GetString(padded, val, BytesFormatterRes.Giga_Bytes);
            }
            return res;
        }

        private string GetString(bool padded, double val, string template)
        {
            // "0.#0" turns 3 into "3.00". ".##" turns 3 into "3" and 0.5 into ".5", with no
            // leading zero.
            string suffix = padded ? val.ToString("0.#0") : val.ToString(".##");
            suffix = string.Format(template, suffix);
            return suffix;
        }

    } // BytesFormatter class
}
