/*
 * Formats a byte count as text in binary units by dividing by a power of 1024, capped at GiB and
 * keeping the sign. The long overload converts to double and takes the same path.
 */
using System;

namespace ObmeDor.UI.DataSource
{
    public interface IByteSizeFormatter
    {
        string FormatByteSize(long bytes);
        string FormatByteSize(double bytes);
    }

    public class ByteSizeFormatter : IByteSizeFormatter
    {
        public string FormatByteSize(double bytes)
        {
            var absoluteBytes = Math.Abs(bytes);
            if (absoluteBytes < 1)
                return "0B";
            if (double.IsNaN(absoluteBytes))
                return "NaN B";

            string[] suffix = { "B", "KiB", "MiB", "GiB" };
            var magnitude = Math.Floor(Math.Log(absoluteBytes, 1024));
            if (double.IsNaN(magnitude))
                magnitude = 0;
            // The unit index is clamped to 0–3. For example, 1536 gives magnitude 1 and "1.5KiB",
            // and two TiB stays in GiB as 2,048GiB.
            int suffixIndex = Convert.ToInt32(Math.Max(Math.Min(suffix.Length - 1, magnitude), 0));
            absoluteBytes /= Math.Pow(1024, suffixIndex);
            return $"{Math.Sign(bytes) * absoluteBytes:#,##0.##}{suffix[suffixIndex]}";
        }

        public string FormatByteSize(long bytes)
        {
            return FormatByteSize((double)bytes);
        }
    }
}
