using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Obsalin
{
    public static class StringHelper
    {
        /// <summary>The text between the first start and the end after it; empty when either is missing.</summary>
        public static string GetBetween(string text, string start, string end)
        {
            int from = text.IndexOf(start);
            if (from < 0)
                return "";
            from += start.Length;
            int to = text.IndexOf(end, from);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        /// <summary>
        /// Puts the phone's digits into the format's digit slots ('9'); digits beyond the slots
        /// follow at the end. With initials to keep (digit groups), a phone that starts with none of
        /// them is dropped: null.
        /// </summary>
        public static string FormatPhone(string phone, string format, string filterInitial)
        {
            string digits = new string(phone.Where(char.IsDigit).ToArray());
            string[] initials = Regex.Split(filterInitial, @"\D+").Where(x => x != "").ToArray();
            if (initials.Length > 0 && !initials.Any(digits.StartsWith))
                return null;
            var result = new StringBuilder();
            int next = 0;
            foreach (char c in format)
            {
                if (next == digits.Length)
                    break;
                result.Append(c == '9' ? digits[next++] : c);
            }
            return result.Append(digits.Substring(next)).ToString();
        }

        public static string[] Split(this string text, string separator, StringSplitOptions options)
        {
            return text.Split(new[] { separator }, options);
        }

        /// <summary>The text before the first value; empty when it is missing.</summary>
        public static string GetBefore(this string text, string value)
        {
            int index = text.IndexOf(value);
            return index < 0 ? "" : text.Substring(0, index);
        }

        /// <summary>The text after the first value; empty when it is missing.</summary>
        public static string GetAfter(this string text, string value)
        {
            int index = text.IndexOf(value);
            return index < 0 ? "" : text.Substring(index + value.Length);
        }

        public static string ReplaceByEmpty(this string text, string[] values)
        {
            return values.Aggregate(text, (current, value) => current.Replace(value, ""));
        }

        /// <summary>The inverse of Decrypt: the text ciphered with the key, as hex char codes.</summary>
        public static string Encrypt(this string text, string key)
        {
            return string.Concat(Module1.XorCipher(text, key).Select(c => ((int)c).ToString("x4")));
        }

        public static string Decrypt(this string text, string key)
        {
            var chars = Enumerable.Range(0, text.Length / 4).Select(i => (char)Convert.ToInt32(text.Substring(i * 4, 4), 16));
            return Module1.XorCipher(new string(chars.ToArray()), key);
        }
    }
}
