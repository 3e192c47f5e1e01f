using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Designer actions (which kinds of resource a user may design), as the code checks them.
/// </summary>
[LocalizableEnum(typeof(SecurityText))]
public enum ResourceDesignPermissionAction
{
	AddWorkArea,
	Configuration,
	ConnectService,
	Create,
	CreateObject,
	CreateResources,
	Cube,
	CubeDesignerBasic,
	DataModel,
	DataModeling,
	DataSourceOnly,
	Dataset,
	Deploy,
	Design,
	DesignCubes,
	DesignModel,
	DesignNamedSets,
	EditResources,
	EditSolutions,
	ManageDashboard,
	ManageEditorVisibility,
	Modify,
	ModifyResources,
	NotASecurableAction,
	Open,
	Package,
	PlaceItemInSolution,
	Preview,
	Profile,
	Publish,
	Read,
	Report,
	Server,
	UsingResources,
	View,
	ViewResourceDesign,
	Visualization,
}
