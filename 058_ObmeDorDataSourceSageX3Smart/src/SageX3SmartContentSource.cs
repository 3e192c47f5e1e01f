/*
 * Supplies the content base path "Modeller/SageX3.Smart" to the PluginContentSource base as a
 * registered IContentSource.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] {typeof(IContentSource)})]
    public class SageX3SmartContentSource : PluginContentSource
    {
        public override string BasePath => "Modeller/SageX3.Smart";
    }
}
