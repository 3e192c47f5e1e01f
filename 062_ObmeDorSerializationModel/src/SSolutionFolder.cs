/*
 * Holds a solution folder's time zone id string, null until set.
 */
namespace ObmeDor.SerializationModel
{
    public class SSolutionFolder
    {
        public string TimeZoneId { get; set; }
    }
}
