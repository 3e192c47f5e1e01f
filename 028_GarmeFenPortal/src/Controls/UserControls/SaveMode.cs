/*
 * Save variants: plain save, save and close, save as, requested save and close, and forced save.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls.UserControls
{
    [TypeScriptEnum]
    public enum SaveMode
    {
        Save,
        SaveAndClose,
        SaveAs,
        RequestSaveAndClose,
        ForceSave
    }
}
