/*
 * Single-instance content source giving this UI module's base path and its runtime folder path
 * under bin.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace ObmeDor.UI
{
    [SingleInstance(As = new[] { typeof(IContentSource) })]
    public class ModellerUIContentSource : IContentSource
    {
        public string BasePath => "Modeller/UI";
        public string RuntimePath => "bin/ResourcePlugins/Modeller/UI";
    }
}
