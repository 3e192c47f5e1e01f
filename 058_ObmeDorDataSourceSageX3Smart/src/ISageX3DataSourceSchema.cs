using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api;


namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// What SageX3DataSourceSchema offers its callers (written from it).
    /// </summary>
    public interface ISageX3DataSourceSchema
    {
        ITextsToTranslate TextsToTranslate { get; }

        ILocalMenus LocalMenus { get; }

        IDimensions Dimensions { get; }
    }
}
