/*
 * Maps a column id to an optional database name.
 */
namespace ObmeDor.SerializationModel
{
    public class SCdmColumnMapping
    {
        public SColumnId Id { get; set; }

        public string? DatabaseName { get; set; }
    }
}
