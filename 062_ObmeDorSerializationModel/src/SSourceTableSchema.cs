/*
 * Holds a schema's source columns in a list that starts empty rather than null.
 */
namespace ObmeDor.SerializationModel;

public class SSourceTableSchema
{
    public IList<SSourceColumn> Columns { get; set; } = new List<SSourceColumn>();
}
