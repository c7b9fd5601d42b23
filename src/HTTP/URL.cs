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
        /// Any UTF-8 byte not in safeChars becomes '%' plus its code in uppercase hex, e.g. space
        /// gives %20 and é %C3%A9. A null value throws.
        /// </summary>
        public static string Encode(string value)
        {
            var builder = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(value.ToCharArray()))
            {
                if (safeChars.IndexOf((char)b) != -1) 
                {
                    builder.Append((char)b);
                }
                else
                {
                    builder.Append('%' + String.Format("{0:X2}", b));
                }
            }
            return builder.ToString();
        }
    }
}
