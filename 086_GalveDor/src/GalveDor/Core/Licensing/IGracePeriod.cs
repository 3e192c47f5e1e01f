/*
 * Exposes two read-only day counts that describe a license grace period.
 */
namespace GalveDor.Core.Licensing
{
    public interface IGracePeriod
    {
        int NumberOfDaysGrace { get; }
        int PreviousDaysCounted { get; }
    }
}
