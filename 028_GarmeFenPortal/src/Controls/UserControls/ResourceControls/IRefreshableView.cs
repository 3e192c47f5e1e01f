/*
 * A view that can reload its data content when asked.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IRefreshableView
    {
        void RefreshDataContent();
    }
}
