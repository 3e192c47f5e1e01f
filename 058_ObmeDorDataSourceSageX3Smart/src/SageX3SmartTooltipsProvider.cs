/*
 * Yields one tooltip set, keyed "ObmeDor.Tooltips.SageX3.Smart", whose texts come from the
 * SageX3SmartTooltips resource manager. A new text provider is created on each enumeration.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Web.Core.Tooltips;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] {typeof(ITooltipProvider)})]
    public class SageX3SmartTooltipsProvider : ITooltipProvider
    {
        public IEnumerable<TooltipInfo> ScriptedTooltips
        {
            get
            {
                yield return new TooltipInfo("ObmeDor.Tooltips.SageX3.Smart",
                    new ResourceManagerTextCollectionProvider(SageX3SmartTooltips.ResourceManager));
            }
        }
    }
}
