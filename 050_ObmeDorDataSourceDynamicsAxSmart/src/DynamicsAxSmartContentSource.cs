/*
 * Registers one shared IContentSource for this plugin whose content base path is
 * Modeller/DynamicsAx.Smart.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.DynamicsAx.Smart;

[SingleInstance(As = new[] { typeof(IContentSource) })]
public class DynamicsAxSmartContentSource : PluginContentSource
{
    public override string BasePath => "Modeller/DynamicsAx.Smart";
}
