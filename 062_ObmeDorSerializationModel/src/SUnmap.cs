/*
 * Lists unmapped column ids in a list that starts empty.
 */
namespace ObmeDor.SerializationModel;

public class SUnmap
{
    public IList<SColumnId> UnmappedColumnIds { get; set; } = new List<SColumnId>();
}
