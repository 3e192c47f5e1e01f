/*
 * Lists and deletes organizations (tenants) outside any single organization's route. Both actions
 * call EnsureHaveEnoughPermission before they read persistence, so only users with the global
 * ManageOrganizations permission get past it. All returns id and localized name pairs sorted by
 * name. Delete finds the organization by id among all of them and deletes it, throwing
 * TenantException with a localized message when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.Settings;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[PelvazoRoute(OrganizationRoute = false), Lock]
	public class TenantController : Controller
	{
		private readonly IPersistenceManager _persistenceManager;
		private readonly ISecurityService _securityService;
		private readonly IUserProvider _currentUser;

		public TenantController([NotNull] IPersistenceManager persistenceManager, [NotNull] ISecurityService securityService, [NotNull] IUserProvider currentUser)
		{
			_persistenceManager = persistenceManager;
			_securityService = securityService;
			_currentUser = currentUser;
		}

		[PelvazoRoute("/")]
		public JsonResult All()
		{
			// The permission check runs before any organization data is read.
			EnsureHaveEnoughPermission();
			return Json(AllTenantInfos);
		}

		/// <summary>
		/// Deleting changes persisted state, so this action asks for a write lock.
		/// </summary>
		[Lock(LockType.Write)]
		public void Delete(Guid tenantId)
		{
			EnsureHaveEnoughPermission();
			// A linear search over every organization; ids are compared for equality.
			var organization = AllTenants.FirstOrDefault(t => t.Id == tenantId);
			if (organization == null)
			{
				throw new TenantException(SettingsText.Message_TenantNotFound);
			}
			organization.Delete();
		}

		private void EnsureHaveEnoughPermission()
		{
			_securityService.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, _currentUser.User);
		}

		/// <summary>
		/// Each tenant is projected first and then sorted by its localized name. The query is
		/// rebuilt each time the property is read.
		/// </summary>
		private IEnumerable<TenantInfo> AllTenantInfos => from tenant in AllTenants
														  select new TenantInfo { Id = tenant.Id, Name = tenant.LocalizedName } into t
														  orderby t.Name
														  select t;

		private IEnumerable<Organization> AllTenants => _persistenceManager.AllOrganizations;

		public class TenantException : Exception
		{
			public TenantException(string message) : base(message)
			{
			}
		}
	}

	/// <summary>
	/// Id and name pair returned to the client by All.
	/// </summary>
	public class TenantInfo
	{
		public Guid Id;
		public string Name;
	}
}
