/*
 * Exposes table descriptions for texts to translate, local menus and dimensions.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ISageX3Schema
    {
        ITextsToTranslate TextsToTranslate { get; }
        ILocalMenus LocalMenus { get; }
        IDimensions Dimensions { get; }
    }
}
