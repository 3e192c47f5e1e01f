/*
 * Converts gigabyte sizes to smaller units with a factor of 1024 and formats them as text.
 */
namespace GarmeFen.Core;

public static class SizeInGigabytesExtensions
{
    public static string ToReadableString(this SizeInGigabytes sizeInGigabytes)
    {
        return $"{sizeInGigabytes.Value} GB";
    }

    public static SizeInKilobytes ToSizeInKilobytes(this SizeInGigabytes sizeInGigabytes)
    {
        // Goes through megabytes, so 1 GB becomes 1024 MB and then 1048576 KB.
        return ToSizeInMegabytes(sizeInGigabytes).ToSizeInKilobytes();
    }

    public static SizeInMegabytes ToSizeInMegabytes(this SizeInGigabytes sizeInGigabytes)
    {
        return new SizeInMegabytes(sizeInGigabytes.Value * 1024);
    }
}
