/*
 * Base set component with a mutable dimensionality list; it is valid in every sub-cube unless a
 * subclass overrides that check.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
public abstract class SetComponentBase : QueryObjectBase, ISetComponent
{
    public override List<string> Dimensionality => _dimensionality;
    private List<string> _dimensionality = [];

    protected SetComponentBase() { }

    public virtual bool IsInvalidInSubCube(ICubeDefinition cubeDef) => false;
}
