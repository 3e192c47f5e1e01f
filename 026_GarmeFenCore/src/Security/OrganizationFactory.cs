using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Makes a new organization under the given name (and id, else a new one) with its root policy, which is stored
	/// at once; the caller saves the organization.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IOrganizationFactory) })]
	public class OrganizationFactory : IOrganizationFactory
	{
		private readonly IPolicyHelper _policyHelper;
		private readonly IPersistenceManager _persistence;

		public OrganizationFactory(IPolicyHelper policyHelper, IPersistenceManager persistence)
		{
			_policyHelper = policyHelper;
			_persistence = persistence;
		}

		public Organization Create(string name, Guid? organizationId = null)
		{
			var organization = new Organization
			{
				Id = organizationId ?? Guid.NewGuid(),
				Name = new LocalizableString(name)
			};

			var rootPolicy = _policyHelper.New(organization);
			_persistence.CreatePolicy(rootPolicy);
			organization.RootPolicy = rootPolicy;

			return organization;
		}
	}
}
