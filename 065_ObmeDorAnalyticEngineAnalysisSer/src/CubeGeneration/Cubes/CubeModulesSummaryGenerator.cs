/*
 * Builds one summary per module found on any cube dimension or measure group, sorted by name. Each
 * summary lists the sanitized ids of the dimensions and measure groups that carry the module, and
 * whether the module is among those the dimension-browser provider returns. Generate gathers and
 * de-duplicates the modules, then CreateModuleSummary rescans both input lists for every module,
 * so the cost grows with the number of modules times the number of dimensions plus measure groups.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public class CubeModulesSummaryGenerator : ICubeModulesSummaryGenerator
    {
        readonly IAnalysisServicesCubeIdentifiersGenerator m_IdentifiersGenerator;
        readonly IDimensionBrowserModulesProvider m_DimensionBrowserModulesProvider;

        public CubeModulesSummaryGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator, IDimensionBrowserModulesProvider dimensionBrowserModulesProvider)
        {
            m_IdentifiersGenerator = identifiersGenerator;
            m_DimensionBrowserModulesProvider = dimensionBrowserModulesProvider;
        }

        public IReadOnlyList<GarmeFen.Core.Resources.DataSources.ModuleSummary> Generate(IReadOnlyList<CubeDimension> cubeDimensions, IReadOnlyList<MeasureGroup> measureGroups)
        {
            // Turned into a set once per call, so each module's membership test is a lookup rather
            // than a re-enumeration of the provider's result.
            var modulesForDimensionBrowser = m_DimensionBrowserModulesProvider.DimensionBrowserModules().ToHashSet();

            // Example: dimension A with modules m1 and m2, plus group G with m2, give summaries m1
            // (dims [A], groups []) and m2 (dims [A], groups [G]). A module that appears in
            // several inputs yields one summary through Distinct, and empty inputs give an empty
            // list.
            return cubeDimensions
                .SelectMany(d => d.Modules)
                .Concat(measureGroups.SelectMany(mg => mg.Modules))
                .Distinct()
                .Select(m => CreateModuleSummary(
                    m,
                    modulesForDimensionBrowser.Contains(m),
                    cubeDimensions,
                    measureGroups))
                .OrderBy(m => m.Name)
                .ToList();
        }

        private GarmeFen.Core.Resources.DataSources.ModuleSummary CreateModuleSummary(ModuleName moduleName, bool showInDimensionBrowser, IReadOnlyList<CubeDimension> cubeDimensions, IReadOnlyList<MeasureGroup> measureGroups)
        {
            // Ids are sanitized before they are sorted, so the order follows the sanitized form
            // rather than the raw ids.
            return new GarmeFen.Core.Resources.DataSources.ModuleSummary(
                    moduleName.Value,
                    cubeDimensions.Where(dim => dim.Modules.Contains(moduleName))
                        .Select(SanitizedCubeDimensionId).OrderBy(dimId => dimId).ToList(),
                    measureGroups.Where(mg => mg.Modules.Contains(moduleName))
                        .Select(SanitizedMeasureGroupId).OrderBy(mgId => mgId).ToList(),
                    showInDimensionBrowser);
        }

        string SanitizedMeasureGroupId(MeasureGroup measureGroup)
        {
            return m_IdentifiersGenerator.SanitizeMeasureGroupId(measureGroup.Id);
        }

        string SanitizedCubeDimensionId(CubeDimension cubeDimension)
        {
            return m_IdentifiersGenerator.SanitizeCubeDimensionId(cubeDimension.Id);
        }
    }
}
