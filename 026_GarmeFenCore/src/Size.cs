/*
 * Typed size values in bytes, kilobytes, megabytes and gigabytes, converted by factors of 1024
 * using integer division, which truncates toward zero. Readable strings climb unit by unit: each
 * step hands over to the next larger unit whenever the converted value is at least 1. Logging
 * writes that readable string.
 */
using Pelvazo.Logging;
using Pelvazo.Primitives;

namespace GarmeFen.Core
{
    public class SizeInBytes : TypedLong, ILoggable
    {
        public SizeInBytes(long value) : base(value)
        {
        }

        public LogContent GetLogContent()
        {
            return new LogContent(this.ToReadableString());
        }
    }

    public class SizeInKilobytes : TypedLong, ILoggable
    {
        public SizeInKilobytes(long value) : base(value)
        {
        }

        public LogContent GetLogContent()
        {
            return new LogContent(this.ToReadableString());
        }

        /// <summary>
        /// Only kilobytes support addition; the sum is a new kilobyte value.
        /// </summary>
        public static SizeInKilobytes operator +(SizeInKilobytes a, SizeInKilobytes b) => new SizeInKilobytes(a.Value + b.Value);
    }

    public class SizeInMegabytes : TypedLong, ILoggable
    {
        public SizeInMegabytes(long value) : base(value)
        {
        }

        public LogContent GetLogContent()
        {
            return new LogContent(this.ToReadableString());
        }
    }

    public class SizeInGigabytes : TypedLong, ILoggable
    {
        public SizeInGigabytes(long value) : base(value)
        {
        }

        public LogContent GetLogContent()
        {
            return new LogContent(this.ToReadableString());
        }
    }

    public static class SizeInBytesExtensions
    {
        /// <summary>
        /// Example: 1536 bytes gives 1 KB, which gives 0 MB, so the result is "1 KB"; 500 bytes
        /// gives 0 KB and prints "500 B". A negative size never reaches 1 KB and prints in bytes.
        /// </summary>
        public static string ToReadableString(this SizeInBytes sizeInBytes)
        {
            SizeInKilobytes sizeInKilobytes = sizeInBytes.ToSizeInKilobytes();
            if (sizeInKilobytes >= 1)
            {
                return sizeInKilobytes.ToReadableString();
            }

            return string.Format("{0} B", sizeInBytes.Value);
        }

        public static SizeInKilobytes ToSizeInKilobytes(this SizeInBytes sizeInBytes)
        {
            return new SizeInKilobytes(sizeInBytes.Value / 1024);
        }

        public static SizeInMegabytes ToSizeInMegabytes(this SizeInBytes sizeInBytes)
        {
            // Goes through kilobytes, so both divisions truncate; for non-negative values this
            // equals dividing by 1048576, e.g. 5000000 bytes gives 4882 KB and then 4 MB.
            SizeInKilobytes sizeInKilobytes = sizeInBytes.ToSizeInKilobytes();
            return sizeInKilobytes.ToSizeInMegabytes();
        }
    }

    public static class SizeInKilobytesExtensions
    {
        public static string ToReadableString(this SizeInKilobytes sizeInKilobytes)
        {
            SizeInMegabytes sizeInMegabytes = sizeInKilobytes.ToSizeInMegabytes();
            if (sizeInMegabytes >= 1)
            {
                return sizeInMegabytes.ToReadableString();
            }

            return string.Format("{0} KB", sizeInKilobytes.Value);
        }

        public static SizeInBytes ToSizeInBytes(this SizeInKilobytes sizeInKilobytes)
        {
            // Multiplying back does not restore bytes lost by an earlier truncating conversion.
            return new SizeInBytes(sizeInKilobytes.Value * 1024);
        }

        public static SizeInMegabytes ToSizeInMegabytes(this SizeInKilobytes sizeInKilobytes)
        {
            return new SizeInMegabytes(sizeInKilobytes.Value / 1024);
        }

        public static SizeInGigabytes ToSizeInGigabytes(this SizeInKilobytes sizeInKilobytes)
        {
            // Gigabytes are reached via megabytes, which adds one more truncating division.
            SizeInMegabytes sizeInMegabytes = sizeInKilobytes.ToSizeInMegabytes();
            return sizeInMegabytes.ToSizeInGigabytes();
            
        }
    }   
}
