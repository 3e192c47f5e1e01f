/*
 * Levels of who may edit a solution; None, the first value, is the default in License.
 */
namespace GalveDor.Core.Licensing.New
{
    public enum EnableEditingSolution
    {
        None,
        PartnersOnly,
        ModelDesigners
    }
}
