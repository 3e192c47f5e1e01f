/*
 * A step that carries optional union settings and that Match routes to its union handler.
 */
namespace ObmeDor.SerializationModel;

public class SUnionStep : SStep
{
    public SUnion? UnionSettings { get; set; }
}
