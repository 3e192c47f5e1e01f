/*
 * Three email triggers, with Never at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SProcessEmailTrigger
    {
        Never,
        Failure,
        Always
    }
}
