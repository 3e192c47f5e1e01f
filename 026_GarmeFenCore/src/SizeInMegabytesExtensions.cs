/*
 * Converts megabyte sizes between units with a factor of 1024 and picks MB or GB for display.
 */
namespace GarmeFen.Core;

public static class SizeInMegabytesExtensions
{
    public static string ToReadableString(this SizeInMegabytes sizeInMegabytes)
    {
        // Examples: 512 gives 512 MB, 2048 gives 2 GB, and 1536 is not a whole gigabyte, so it
        // gives 1.50 GB.
        if (sizeInMegabytes.Value >= 1024)
        {
            if (sizeInMegabytes.Value % 1024 != 0)
                return $"{(double)sizeInMegabytes.Value / 1024:0.00} GB";

            return $"{sizeInMegabytes.Value / 1024} GB";
        }

        return $"{sizeInMegabytes.Value} MB";
    }

    public static SizeInBytes ToSizeInBytes(this SizeInMegabytes sizeInMegabytes)
    {
        return ToSizeInKilobytes(sizeInMegabytes).ToSizeInBytes();
    }

    public static SizeInKilobytes ToSizeInKilobytes(this SizeInMegabytes sizeInMegabytes)
    {
        return new SizeInKilobytes(sizeInMegabytes.Value * 1024);
    }

    public static SizeInGigabytes ToSizeInGigabytes(this SizeInMegabytes sizeInMegabytes)
    {
        return new SizeInGigabytes(sizeInMegabytes.Value / 1024);
    }
}
