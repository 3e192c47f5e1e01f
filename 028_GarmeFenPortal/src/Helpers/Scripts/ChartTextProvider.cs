/*
 * Supplies the client-side text collections for charts, drawn from the chart, legend placement and
 * formatted number resource managers.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Resources;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Scripts
{
    [SingleInstance(As = new[] { typeof(ChartTextProvider), typeof(IClientTextProvider) })]
    public class ChartTextProvider : IClientTextProvider
    {
        public IEnumerable<ITextCollectionProvider> TextCollectionProviders
        {
            get
            {
                // Each read of the property builds a new array and new providers; nothing is
                // cached.
                return new[]
                    {
                        new ResourceManagerTextCollectionProvider(ChartText.ResourceManager),
                        new ResourceManagerTextCollectionProvider(LegendPlacementText.ResourceManager),
                        new ResourceManagerTextCollectionProvider(FormattedNumberText.ResourceManager)
                    };
            }
        }
    }
}
