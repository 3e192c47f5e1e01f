/*
 * Write-only hook through which a control receives a localized error message.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    internal interface IHasErrorMessage
    {
        string LocalizedError { set; }
    }
}
