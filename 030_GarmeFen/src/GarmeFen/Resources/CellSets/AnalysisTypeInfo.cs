
/*
 * Supplies the localized display name for the Analysis resource type.
 */
namespace GarmeFen.Resources.CellSets;

public class AnalysisTypeInfo : CellSetResourceTypeInfo<Analysis>
{
    public override string LocalizedName => ResourceText.TypeName_Analysis;
}
