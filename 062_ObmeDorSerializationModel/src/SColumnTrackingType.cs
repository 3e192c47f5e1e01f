/*
 * Two tracking modes, with Latest at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SColumnTrackingType
    {
        Latest,
        Tracked
    }
}
