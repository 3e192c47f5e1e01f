/*
 * Restricts a user's view to one role, found by name in the whole model: access checks delegate to
 * that role, and Modules lists the default module, then that role's modules, each wrapped with
 * this object as owner.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace Pelvazo.Olap.Amo
{
    public class SingleRoleModelAnnotationInfo : IUserModelAnnotationInfo
    {
        public SingleRoleModelAnnotationInfo(string defaultModuleName, string roleName, IWholeModelAnnotationInfo modelInfo)
        {
            m_defaultModuleName = defaultModuleName;
            m_roleName = roleName;
            m_modelInfo = modelInfo;
        }

        public bool HasAnnotations
            => m_modelInfo.HasAnnotations;

        /// <summary>
        /// Safe and Maybe are Pelvazo helpers. The role is looked up again on every call.
        /// </summary>
        public bool CanAccessDimension(string dimensionName)
            => Role.Safe(r => r.CanAccessDimension(dimensionName));

        public bool CanAccessMeasureGroup(string measureGroupName)
            => Role.Safe(r => r.CanAccessMeasureGroup(measureGroupName));

        /// <summary>
        /// No Distinct is applied here, so a module the role lists twice appears twice; the default
        /// module still comes first.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IUserModuleAnnotationInfo> Modules
            => Role
                .Maybe()
                .SelectMany(r => r.Modules)
                .Select(CreateUserModule)
                .Prepend(DefaultModule);

        /// <summary>
        /// FirstOrDefault gives null when no role name matches exactly (string == is
        /// case-sensitive); with duplicate names, the first role wins.
        /// </summary>
        private IRoleAnnotationInfo Role
            => m_modelInfo.AllRoles.FirstOrDefault(r => r.Name == m_roleName);

        private IUserModuleAnnotationInfo DefaultModule
            => new DefaultModuleAnnotationInfo(m_defaultModuleName, this);

        private IUserModuleAnnotationInfo CreateUserModule(IModuleAnnotationInfo module)
            => new UserModuleAnnotationInfo(module, this);

        private string m_defaultModuleName;
        private string m_roleName;
        private IWholeModelAnnotationInfo m_modelInfo;
    }
}
