using System;
using System.Text;
using UnityEngine;


namespace HTTP
{
    public class URL
    {
        // Own URL encoding so that it behaves the same on all platforms.

        private static string safeChars = "-_.~abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// Any char not in safeChars becomes '%' plus its char code in uppercase hex, e.g. space
        /// gives %20. A null value throws.
        /// </summary>
        public static string Encode(string value)
        {
            var builder = new StringBuilder();
            foreach (var c in value)
            {
                if (safeChars.IndexOf(c) != -1) 
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append('%' + String.Format("{0:X2}", (int)c));
                }
            }
            return builder.ToString();
        }
    }
}
