using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// An organization's typed setting, as the container builds it, over that organization's settings store
	/// (written from its callers; <see cref="StaticSettingFactory.GetOrgSetting{T}"/> reads settings through it).
	/// </summary>
	[SingleInstance(As = new[] { typeof(IOrganizationSettingFactory) })]
	public class OrganizationSettingFactory : IOrganizationSettingFactory
	{
		private readonly ILifetimeScope _scope;
		private readonly IOrganizationSettingStoreFactory _storeFactory;

		public OrganizationSettingFactory(ILifetimeScope scope, IOrganizationSettingStoreFactory storeFactory)
		{
			_scope = scope;
			_storeFactory = storeFactory;
		}

		public TSetting GetSetting<TSetting>(OrganizationId organizationId)
			where TSetting : ISetting<IOrgSettingsStore> =>
			_scope.Resolve<TSetting>(new TypedParameter(typeof(IOrgSettingsStore), _storeFactory.CreateStore(organizationId)));
	}
}
