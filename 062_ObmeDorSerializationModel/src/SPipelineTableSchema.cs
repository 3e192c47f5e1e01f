/*
 * Holds columns in a list that has no initializer, so Columns is null until it is assigned.
 */
namespace ObmeDor.SerializationModel;

public class SPipelineTableSchema
{
    public List<SColumn> Columns { get; set; }
}
