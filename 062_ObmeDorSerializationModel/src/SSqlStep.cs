/*
 * A step that adds optional SQL statement settings and that Match routes to its sql handler.
 */
namespace ObmeDor.SerializationModel;

public class SSqlStep : SStep
{
    public SSqlStatementSettings? SqlStatementSettings { get; set; }
}
