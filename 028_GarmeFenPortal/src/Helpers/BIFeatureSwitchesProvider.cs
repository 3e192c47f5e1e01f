/*
 * Lists every feature switch the application knows about: DebugMode first, then whatever
 * StaticFeatureSwitches returns for CoreSwitch, PortalSwitch, ResourceSwitch and WebCoreSwitch, in
 * that order.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.FeatureSwitching;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls;

namespace GarmeFen.Portal.Helpers
{
	[SingleInstance(AsImplementedInterfaces = false)]
	public class BIFeatureSwitchesProvider : IFeatureSwitchProvider
	{
		/// <summary>
		/// The property is expression-bodied, so each read builds a new lazy sequence. Concat keeps
		/// a switch that appears in more than one source.
		/// </summary>
		public IEnumerable<FeatureSwitch> Switches =>
			FeatureSwitch.DebugMode.ToEnumerable()
				.Concat(CoreSwitches)
				.Concat(PortalSwitches)
				.Concat(ResourceSwitches)
				.Concat(WebCoreSwitches);

		static IEnumerable<FeatureSwitch> CoreSwitches => typeof(CoreSwitch).StaticFeatureSwitches();

		static IEnumerable<FeatureSwitch> PortalSwitches => typeof(PortalSwitch).StaticFeatureSwitches();

		static IEnumerable<FeatureSwitch> ResourceSwitches => typeof(ResourceSwitch).StaticFeatureSwitches();

		static IEnumerable<FeatureSwitch> WebCoreSwitches => typeof(WebCoreSwitch).StaticFeatureSwitches();
	}
}
