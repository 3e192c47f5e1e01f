/*
 * Registers one shared tooltip provider with a single scripted tooltip set whose texts come from
 * the smart tooltips resources.
 */
using System;
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using GarmeFen.Core;
using Pelvazo.Web.Core.Tooltips;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Modules
{
   [SingleInstance(As = new Type[] { typeof(ITooltipProvider) })]
   public class DynamicsAxSmartTooltipsProvider : ITooltipProvider
   {
      public IEnumerable<TooltipInfo> ScriptedTooltips
      {
         get
         {
            // Each enumeration builds a new wrapper under the same key, so callers always see
            // exactly one entry.
            yield return new TooltipInfo("ObmeDor.Tooltips.DynamicsAx.Smart", new ResourceManagerTextCollectionProvider(DynamicsAxSmartTooltips.ResourceManager));
         }
      }
   }
}
