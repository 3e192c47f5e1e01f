/*
 * Groups six legacy feature settings into one container-managed object, so consumers can depend on
 * a single object and reach all six. The constructor only stores the references it receives in
 * read-only properties. Nothing is validated or read from a store here.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class LegacyFeatures
    {
        public LegacyFeatures(LegacyKpis legacyKpis, LegacyScorecards legacyScorecards, LegacySlicers legacySlicers, LegacyCubeConfigurations legacyCubeConfigurations, LegacyReportingServicesReports legacyReportingServicesReports, LegacyDeployToCube legacyDeployToCube)
        {
            LegacyKpis = legacyKpis;
            LegacyScorecards = legacyScorecards;
            LegacySlicers = legacySlicers;
            LegacyCubeConfigurations = legacyCubeConfigurations;
            LegacyReportingServicesReports = legacyReportingServicesReports;
            LegacyDeployToCube = legacyDeployToCube;
        }

        public LegacyKpis LegacyKpis { get; }
        public LegacyScorecards LegacyScorecards { get; }
        public LegacySlicers LegacySlicers { get; }
        public LegacyCubeConfigurations LegacyCubeConfigurations { get; }
        public LegacyReportingServicesReports LegacyReportingServicesReports { get; }
        public LegacyDeployToCube LegacyDeployToCube { get; }
    }
}
