/*
 * Supplies one tooltip set whose texts come from the module's resource manager, keyed by
 * "ObmeDor.Tooltips." plus the module name.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core;
using Pelvazo.Web.Core.Tooltips;
using Module = ObmeDor.DataSource.DynamicsNav.Smart.Module;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Modules
{
    [SingleInstance(As = new[] { typeof(ITooltipProvider) })]
    public class DynamicsNavTooltipsProvider : ITooltipProvider
    {
        public IEnumerable<TooltipInfo> ScriptedTooltips {
            // As an iterator, each enumeration builds a new TooltipInfo and text provider rather
            // than reusing one.
            get {
                yield return new TooltipInfo("ObmeDor.Tooltips." + Module.Name,  
                           new ResourceManagerTextCollectionProvider(DynamicsNavTooltips.ResourceManager));
            }
        }
    }
}
