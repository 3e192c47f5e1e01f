/*
 * Summarizes each role of the model security into an IRoleSummary. Each summary holds the role id,
 * sanitized name, everyone flag, member user names, module values, and the sanitized ids of the
 * dimensions and measure groups the role covers. Roles are ordered by id and each id list is
 * sorted after sanitizing, so the same input yields the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] {typeof (IRolesSummaryGenerator)})]
    public class RolesSummaryGenerator : IRolesSummaryGenerator
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

        public RolesSummaryGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            _identifiersGenerator = identifiersGenerator;
        }

        public IReadOnlyList<IRoleSummary> Generate(ModelSecurity security)
        {
            return security.Roles
                .OrderBy(r => r.Id)
                .Select(CreateAnnotationRole)
                .ToArray();
        }

        private IRoleSummary CreateAnnotationRole(ResolvedModelRole modelRole)
        {
            // Users and modules keep their source order. Dimensions include only permissions that
            // allow access, while dynamic dimensions filter on IsDynamic alone, so a dimension can
            // appear in both lists or only in the dynamic one. Measure groups take every
            // permission without filtering. Sorting uses the sanitized strings, and duplicates are
            // not removed.
            return new RoleSummary(
                modelRole.Id,
                _identifiersGenerator.SanitizeRoleName(modelRole.Name),
                modelRole.IncludesEveryone,
                users: modelRole.Members.Select(m => m.UserName).ToArray(),
                modules: modelRole.Modules.Select(m => m.Value).ToArray(),
                dimensions: modelRole.CubeDimensionPermissions
                    .Where(p => p.AllowAccess)
                    .Select(SanitizedCubeDimensionId)
                    .OrderBy(dimId => dimId)
                    .ToArray(),
                dimensionsWithDynamicPermissions: modelRole.CubeDimensionPermissions
                    .Where(p => p.IsDynamic)
                    .Select(SanitizedCubeDimensionId)
                    .OrderBy(dimId => dimId)
                    .ToArray(),
                measureGroups: modelRole.MeasureGroupPermissions
                    .Select(SanitizedMeasureGroupId)
                    .OrderBy(mgId => mgId)
                    .ToArray()
            );
        }

        private string SanitizedMeasureGroupId(MeasureGroupId measureGroupId)
        {
            return _identifiersGenerator.SanitizeMeasureGroupId(measureGroupId);
        }

        private string SanitizedCubeDimensionId(ICubeDimensionPermission cubeDimensionPermission)
        {
            return _identifiersGenerator.SanitizeCubeDimensionId(cubeDimensionPermission.CubeDimensionId);
        }
    }
}
