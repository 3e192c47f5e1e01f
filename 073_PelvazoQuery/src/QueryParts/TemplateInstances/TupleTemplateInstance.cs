namespace Pelvazo.Query.QueryParts.TemplateInstances;

/// <summary>
/// A tuple-typed template instance, standing as a component of a tuple.
/// </summary>
[Serializable]
[DebuggerDisplay("TupleTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.TupleTemplateInstance, GarmeFen.Resources")]
public class TupleTemplateInstance : TypedTemplateInstance, ISetComponent
{
    [ForXmlSerializationOnly]
    protected TupleTemplateInstance() { }

    public TupleTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }

    public bool IsInvalidInSubCube(ICubeDefinition cubeDef) => false;
}
