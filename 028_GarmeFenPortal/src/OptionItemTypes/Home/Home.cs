namespace GarmeFen.Portal.OptionItemTypes.Home;

// Marker names (RibbonItem.Name = typeof(...)) of the Home tab's items; read as OptionItemTypes.Home.X, or unqualified in files importing no other namespace that could hold them.

internal class Close;

internal class CloseAll;

internal class CloseOtherPanes;

internal class DeployByDefault;

internal class EditDashboardTitle;

internal class EditTitle;

internal class Export;

internal class PromptOnImport;

internal class Redo;

internal class Save;

internal class SaveAndClose;

internal class SaveAs;

internal class SaveSettings;

internal class SetAsFavorite;

internal class SetAsHomePage;

internal class SettingsHome;

internal class Summary;

internal class Undo;

internal class Upload;

internal class ViewProperties;

internal class ViewResource;

internal class ViewSecurity;

// The calculated member's Home tab (CalculatedMemberOptionProvider): its number format, display units, decimal
// places, currency, custom format sections, display folder and calculation order.
internal class NumberFormat;

internal class DisplayUnits;

internal class DecimalPlaces;

internal class CurrencySymbol;

internal class CustomNumberFormat;

internal class DisplayFolder;

internal class CalculationOrder;
