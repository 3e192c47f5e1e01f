/*
 * Holds source tables in a list that starts empty rather than null.
 */
namespace ObmeDor.SerializationModel;

public class SSourceTables
{
    public IList<SSourceTable> Tables { get; set; } = new List<SSourceTable>();
}
