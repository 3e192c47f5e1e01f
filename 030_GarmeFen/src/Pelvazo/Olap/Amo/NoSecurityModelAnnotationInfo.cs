/*
 * Gives a user unrestricted access: every dimension and measure group check returns true, and
 * Modules lists the default module, then each role's modules from the whole model. Wrappers are
 * rebuilt on each enumeration.
 */
using System.Linq;
using Pelvazo.Collections;

namespace Pelvazo.Olap.Amo
{
	public class NoSecurityModelAnnotationInfo : IUserModelAnnotationInfo
	{
		public NoSecurityModelAnnotationInfo(string defaultModuleName, IWholeModelAnnotationInfo modelInfo)
		{
			m_defaultModuleName = defaultModuleName;
			m_modelInfo = modelInfo;
		}

		public bool CanAccessDimension(string dimensionName)
			=> true;

		public bool CanAccessMeasureGroup(string measureGroupName)
			=> true;

		public bool HasAnnotations
			=> m_modelInfo.HasAnnotations;

		public System.Collections.Generic.IEnumerable<IUserModuleAnnotationInfo> Modules
			=> m_modelInfo.AllRoles
				.SelectMany(r => r.Modules)
				.Distinct()
				.Select(CreateUserModule)
				.Prepend(DefaultModule);

		private IUserModuleAnnotationInfo DefaultModule
			=> new DefaultModuleAnnotationInfo(m_defaultModuleName, this);

		private IUserModuleAnnotationInfo CreateUserModule(IModuleAnnotationInfo module)
			=> new UserModuleAnnotationInfo(module, this);

		private string m_defaultModuleName;
		private IWholeModelAnnotationInfo m_modelInfo;
	}
}
