/*
 * Registers the org hierarchy tooltip resources with the client as one scripted tooltip set, keyed
 * by ObmeDor.Tooltips.DynamicsAxOrgHierarchies, from a single instance serving as
 * ITooltipProvider.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using Pelvazo.Web.Core.Tooltips;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Modules
{
    [SingleInstance(As = new[] { typeof(ITooltipProvider) })]
    public class DynamicsAx6And7CommonSmartClientTooltipsProvider : ITooltipProvider
    {
        public IEnumerable<TooltipInfo> ScriptedTooltips
        {
            get
            {
                // Each enumeration creates a fresh TooltipInfo and resource provider.
                yield return new TooltipInfo("ObmeDor.Tooltips.DynamicsAxOrgHierarchies", new ResourceManagerTextCollectionProvider(DynamicsAxOrgHierarchiesTooltips.ResourceManager));
            }
        }
    }
}
