using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal
{
    /// <summary>
    /// ApplicationUpgrader's ILegacyFeaturesUpgrader ("turns on the legacy features during upgrade"): each of
    /// the legacy toggles LegacyFeatures groups that was never set is stored as on, so a system upgraded
    /// keeps its KPIs, scorecards, slicers, cube configurations, Reporting Services reports and deploy to cube;
    /// a toggle an administrator set (on or off) stays as it is.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ILegacyFeaturesUpgrader) })]
    public class LegacyFeaturesUpgrader : ILegacyFeaturesUpgrader
    {
        private readonly LegacyFeatures _legacyFeatures;
        private readonly ISystemSettingsStore _store;

        public LegacyFeaturesUpgrader(LegacyFeatures legacyFeatures, ISystemSettingsStore store)
        {
            _legacyFeatures = legacyFeatures;
            _store = store;
        }

        public void EnableLegacyFeatures()
        {
            var toggles = new List<BooleanSetting<ISystemSettingsStore>>
            {
                _legacyFeatures.LegacyKpis, _legacyFeatures.LegacyScorecards, _legacyFeatures.LegacySlicers,
                _legacyFeatures.LegacyCubeConfigurations, _legacyFeatures.LegacyReportingServicesReports,
                _legacyFeatures.LegacyDeployToCube
            }.FindAll(t => t.StoredValue == null);
            if (toggles.Count == 0)
                return;
            _store.ChangeSettings(writer => toggles.ForEach(t => t.WriteTo(writer, true)));
        }
    }
}
