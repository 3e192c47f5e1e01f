/*
 * Serves the plugin's modeller web content from base path Modeller/DynamicsNav.Smart as one
 * instance.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
	[SingleInstance(As = new[] { typeof(IContentSource) })]
	public class DynamicsNavSmartContentSource : PluginContentSource
	{
		public override string BasePath
		{
			get { return "Modeller/DynamicsNav.Smart"; }
		}
	}
}
