using System;
using System.Text;

namespace Pelvazo.Text
{
    public static class ToStringExtensions
    {
        /// <summary>The GUID's 16 bytes as 32 lower-case hexadecimal digits, usable in element ids and content ids.</summary>
        public static string ToHexString(this Guid value)
        {
            var bytes = value.ToByteArray();
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                builder.Append(b.ToString("x2"));
            return builder.ToString();
        }
    }
}
