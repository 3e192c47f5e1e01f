/*
 * Builds the annotation objects that describe which modules, dimensions and measure groups each
 * role may use. The security overload only copies role membership. The whole-model overload first
 * turns every module summary into a module info, translating its dimension and measure group IDs
 * into names through the cube. It then builds each role with its own extra IDs translated the same
 * way and with the shared module infos that the role names. The optional time zone is converted
 * through the provider.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using NodaTime;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;

namespace Pelvazo.Olap.Amo
{
    /// <summary>
    /// Registered as one shared instance, which is workable because the factory keeps no per-call
    /// state, only the provider.
    /// </summary>
    [SingleInstance(As = new[]{typeof(IAnnotationInfoFactory)})]
    public class AnnotationInfoFactory : IAnnotationInfoFactory
    {
        private readonly ITimeZoneProvider _timeZoneProvider;

        public AnnotationInfoFactory(ITimeZoneProvider timeZoneProvider)
        {
            _timeZoneProvider = timeZoneProvider;
        }

        public ISecurityAnnotationInfo Create(IEnumerable<IRoleSummary> roles)
        {
            return new SecurityAnnotationInfo(roles.Select(CreateRoleMembership).ToList());
        }

        public IWholeModelAnnotationInfo Create(IEnumerable<ModuleSummary> modules,
                                                IReadOnlyCollection<IRoleSummary> roles,
                                                IAmoCubeInfo cube,
                                                Maybe<BclTimeZoneId> timeZone)
        {
            // ToList builds each module info exactly once, so every role filters the same
            // instances and cube lookups are not repeated per role. This also lets Distinct in the
            // user model collapse a module that is reached through several roles.
            List<IModuleAnnotationInfo> moduleAnnotationInfos =
                modules.Select(m => CreateModule(m, cube))
                       .ToList();

            return new WholeModelAnnotationInfo(roles.Select(r => CreateRole(r, cube, moduleAnnotationInfos)).ToList(),
                                                timeZone.Select(t => _timeZoneProvider.ToTzdbTimeZone(t)));
        }

        // Copies membership only, so no cube is needed and module and access data are left out.
        private static IRoleAnnotationMembershipInfo CreateRoleMembership(IRoleSummary role)
        {
            return new RoleAnnotationMembershipInfo(role.Name, role.IncludesEveryone, role.Users, role.DimensionsWithDynamicPermissions);
        }

        private static IRoleAnnotationInfo CreateRole(
            IRoleSummary role,
            IAmoCubeInfo cube,
            IEnumerable<IModuleAnnotationInfo> modules)
        {
            return new RoleAnnotationInfo(role.Name,
                                          role.IncludesEveryone,
                                          role.Users,
                                          RoleModules(role, modules),
                                          DimensionNames(cube, role.Dimensions),
                                          MeasureGroupNames(cube, role.MeasureGroups),
                                          role.DimensionsWithDynamicPermissions);
        }

        // A role keeps only the modules whose name appears in its module list. Names it lists that
        // have no matching module are skipped without error.
        private static List<IModuleAnnotationInfo> RoleModules(IRoleSummary role, IEnumerable<IModuleAnnotationInfo> modules)
        {
            return modules.Where(m => role.Modules.Contains(m.Name))
                          .ToList();
        }

        private static IModuleAnnotationInfo CreateModule(ModuleSummary module, IAmoCubeInfo cube)
        {
            IEnumerable<string> moduleDimensionNames = DimensionNames(cube, module.Dimensions);
            IEnumerable<string> measureGroupNames = MeasureGroupNames(cube, module.MeasureGroups);
            // Groups that share a dimension would list it more than once, so Distinct removes the
            // repeats. For example, two groups both using Date yield Date once.
            IEnumerable<string> measureGroupDimensionNames = MeasureGroupDimensionNames(cube, module.MeasureGroups).Distinct();

            return new ModuleAnnotationInfo(module.Name,
                                            moduleDimensionNames,
                                            measureGroupNames,
                                            measureGroupDimensionNames,
                                            module.ShowInDimensionBrowser);
        }

        // These helpers return lazy queries, and the cube lookups run when the receiving
        // constructor builds its sets.
        private static IEnumerable<string> MeasureGroupNames(IAmoCubeInfo cube, IEnumerable<string> measureGroupIds)
        {
            return measureGroupIds.Select(cube.GetMeasureGroupName);
        }

        private static IEnumerable<string> DimensionNames(IAmoCubeInfo cube, IEnumerable<string> dimensionIds)
        {
            return dimensionIds.Select(cube.GetDimensionName);
        }

        private static IEnumerable<string> MeasureGroupDimensionNames(IAmoCubeInfo cube, IEnumerable<string> measureGroupIds)
        {
            return measureGroupIds.SelectMany(cube.GetMeasureGroupDimensionNames);
        }
    }
}
