/*
 * Per-user views of modules, plus a role's access rules. A user module answers from the module's
 * own name sets and falls back to the user model for dimensions reached through the module's
 * measure groups. The default module defers entirely to the user model. A role grants a dimension
 * or measure group if it lists it directly or if any of its modules has it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Amo
{
    public sealed class UserModuleAnnotationInfo : IUserModuleAnnotationInfo
    {
        private readonly IModuleAnnotationInfo _module;
        private readonly IUserModelAnnotationInfo _userModelAnnotationInfo;

        public UserModuleAnnotationInfo(IModuleAnnotationInfo module, IUserModelAnnotationInfo userModelAnnotationInfo)
        {
            _module = module;
            _userModelAnnotationInfo = userModelAnnotationInfo;
        }

        public string Name => _module.Name;
        public bool ShowInDimensionBrowser => _module.ShowInDimensionBrowser;

        /// <summary>
        /// For example, a module holding measure group Sales, whose dimension Date is not itself in
        /// the module, exposes Date only if the user model also grants Date.
        /// </summary>
        public bool CanAccessDimension(string dimensionName)
        {
            return _module.HasDimension(dimensionName) || CanAccessMeasureGroupDimension(dimensionName);
        }

        /// <summary>
        /// Measure groups are not borrowed from the user's other roles; only the module's own set
        /// counts.
        /// </summary>
        public bool CanAccessMeasureGroup(string measureGroupName)
        {
            return _module.HasMeasureGroup(measureGroupName);
        }

        private bool CanAccessMeasureGroupDimension(string dimensionName)
        {
            return _module.HasMeasureGroupDimension(dimensionName) && _userModelAnnotationInfo.CanAccessDimension(dimensionName);
        }
    }

    internal sealed class DefaultModuleAnnotationInfo : IUserModuleAnnotationInfo
    {
        private readonly string _name;
        private readonly IUserModelAnnotationInfo _userModelAnnotationInfo;

        public DefaultModuleAnnotationInfo(string name, IUserModelAnnotationInfo userModelAnnotationInfo)
        {
            _name = name;
            _userModelAnnotationInfo = userModelAnnotationInfo;
        }

        public string Name => _name;
        /// <summary>
        /// The default module is always shown in the dimension browser.
        /// </summary>
        public bool ShowInDimensionBrowser => true;

        public bool CanAccessDimension(string dimensionName)
        {
            return _userModelAnnotationInfo.CanAccessDimension(dimensionName);
        }

        public bool CanAccessMeasureGroup(string measureGroupName)
        {
            return _userModelAnnotationInfo.CanAccessMeasureGroup(measureGroupName);
        }
    }

    public class RoleAnnotationInfo : RoleAnnotationMembershipInfo, IRoleAnnotationInfo
    {
        private readonly IReadOnlyCollection<IModuleAnnotationInfo> _modules;
        /// <summary>
        /// These sets hold the names granted directly to the role. Building them runs any lazy name
        /// query once, at construction.
        /// </summary>
        private readonly HashSet<string> _extraDimensionNames;
        private readonly HashSet<string> _extraMeasureGroupNames;

        public RoleAnnotationInfo(string name,
                                  bool includesEveryone,
                                  IEnumerable<string> users,
                                  IReadOnlyCollection<IModuleAnnotationInfo> modules,
                                  IEnumerable<string> extraDimensionNames,
                                  IEnumerable<string> extraMeasureGroupNames,
                                  IEnumerable<string> dimensionsWithDynamicPermissions)
            : base(name, includesEveryone, users, dimensionsWithDynamicPermissions)
        {
            _modules = modules;
            _extraDimensionNames = extraDimensionNames.ToHashSet();
            _extraMeasureGroupNames = extraMeasureGroupNames.ToHashSet();
        }

        public IReadOnlyCollection<IModuleAnnotationInfo> Modules => _modules;

        public bool CanAccessDimension(string dimension)
        {
            // The direct names are checked first; the modules are scanned only when the name is
            // not a direct grant.
            return _extraDimensionNames.Contains(dimension) || _modules.Any(m => m.HasDimension(dimension));
        }

        public bool CanAccessMeasureGroup(string measureGroup)
        {
            return _extraMeasureGroupNames.Contains(measureGroup) || _modules.Any(m => m.HasMeasureGroup(measureGroup));
        }
    }
}
