/*
 * Image kinds for dimension tree nodes, with None as 0 and the default. Level0 through Level6
 * cover seven depths, and there is no member for any deeper level.
 */
using Pelvazo.Olap;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees;

public enum DimensionTreeImage
{
	None,
	Cube,
	Dimension,
	Hierarchy,
	Attribute,
	Level0,
	Level1,
	Level2,
	Level3,
	Level4,
	Level5,
	Level6,
	Member,
	Tuple,
	MeasureFolder,
	MeasureGroup,
	Measure,
	Folder,
	FunctionFolder,
	HierarchyFolder,
	NamedSetFolder,
	CalculatedMeasure,
	PelvazoCalculatedMeasure,
	CalculatedMember,
	PelvazoCalculatedMember,
	NamedSet,
	PelvazoNamedSet,
	MemberSearch,
	MemberProperty,
	MeasureDimension
}
