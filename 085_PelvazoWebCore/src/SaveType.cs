/*
 * How a save is done, marked for TypeScript: create, save or save as.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [TypeScriptEnum("Pelvazo")]
    public enum SaveType
    {
        Create,
        Save,
        SaveAs
    }
}
