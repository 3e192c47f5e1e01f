/*
 * Three history formats, with None at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SHistoryReportingFormat
    {
        None,
        Snapshotting,
        Compensating
    }
}
