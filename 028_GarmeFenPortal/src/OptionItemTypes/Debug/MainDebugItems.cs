namespace GarmeFen.Portal.OptionItemTypes.Debug;

// Marker names of the Debug tab's items that Main.aspx handles (MainOptionProvider maps each to a
// Main.Ribbon_ handler).

internal class DoPostBack;

internal class TriggerItemsChanged;

internal class TriggerPortalTabsChanged;

internal class ThrowException;

internal class ThrowLocalizedException;

internal class ClearCache;

internal class GarbageCollect;

internal class ReloadCss;

internal class ExportSystemContent;

internal class EvaluateEvents;

internal class PurgeDeleted;

internal class ResetDefaultRoles;
