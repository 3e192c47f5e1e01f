/*
 * Says whether the simple pivot view is enabled.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    public interface ISimplePivotViewPermissions
    {
        bool IsEnabled { get; }
    }
}
