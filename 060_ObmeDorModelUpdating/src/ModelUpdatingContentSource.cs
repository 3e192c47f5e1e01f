/*
 * Registers one shared IContentSource whose base path is Modeller/ModelUpdating; the rest of its
 * behavior comes from PluginContentSource.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace ObmeDor.ModelUpdating
{
    [SingleInstance(As = new[] { typeof(IContentSource) })]
    public class ModelUpdatingContentSource : PluginContentSource
    {
        public override string BasePath => "Modeller/ModelUpdating";
    }
}
