/*
 * Exposes one SageX3Schema from the API package as ISageX3DataSourceSchema, passing its texts to
 * translate, local menus and dimensions through property by property.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] { typeof(ISageX3DataSourceSchema) })]
    public class SageX3DataSourceSchema : ISageX3DataSourceSchema
    {
        private readonly SageX3Schema _sageX3Schema = new SageX3Schema();

        public ITextsToTranslate TextsToTranslate => _sageX3Schema.TextsToTranslate;

        public ILocalMenus LocalMenus => _sageX3Schema.LocalMenus;

        public IDimensions Dimensions => _sageX3Schema.Dimensions;
    }
}
