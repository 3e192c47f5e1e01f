/*
 * Provides one scripted tooltip set under the key GarmeFen.Tooltips.Settings, taking its texts
 * from the settings tooltip resource manager; it is registered as one shared ITooltipProvider.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Portal.Controls.Settings;
using Pelvazo.Web.Core.Tooltips;

namespace GarmeFen.Portal.Modules
{
    [SingleInstance(As = new[] { typeof(ITooltipProvider) })]
    public class SecurityConfigurationTooltipProvider : ITooltipProvider
    {
        /// <summary>
        /// Gets all the scripted tooltips belonging to this provider.
        /// </summary>
        public IEnumerable<TooltipInfo> ScriptedTooltips
        {
            // An iterator, so a new TooltipInfo is built on each enumeration.
            get { yield return new TooltipInfo("GarmeFen.Tooltips.Settings", new ResourceManagerTextCollectionProvider(SettingsTooltips.ResourceManager)); }
        }
    }
}
