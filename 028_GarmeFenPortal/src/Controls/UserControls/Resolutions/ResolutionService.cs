/*
 * Script-callable web service behind the resolution wizard. It deserializes JSON providers that
 * the client sends back and passes the work to ResourceValidationController or
 * MissingMembersController. Each call builds a new controller from statePocketKey, so state that
 * lasts between calls lives only in that state pocket. Calls that do work hold the session write
 * lock for their whole run. The two progress calls only acquire the session, which lets them read
 * the state that a running call left in the pocket.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	[ToolboxItem(false)]
	[ScriptService]
	[WebService(Namespace = "http://tempuri.org/")]
	[GenerateScriptType(typeof(SchemaObjectUsages))]
	public class ResolutionService : WebService
	{
		/// <returns>
		/// null to indicate that user can't validate the selected resources
		/// </returns>
		[WebMethod]
		public ValidateResourceResult ValidateResources(string statePocketKey, string serializedProvider, bool skipNonQueryableConnection)
		{
			// The lock is released by the using block even if validation throws.
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new ResourceValidationController(statePocketKey);
				// The provider is rebuilt from the JSON the page received when it was rendered.
				return controller.ValidateResources(GetDeserializedResourceProvider(serializedProvider), skipNonQueryableConnection);
			}
		}

		/// <returns>
		/// null to indicate that user can't validate the selected resources
		/// </returns>
		[WebMethod]
		public ValidateResourceResult ValidateAffectedResources(string statePocketKey, string serializedProvider, Guid[] resourceIds, bool skipNonQueryableConnection)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new ResourceValidationController(statePocketKey);
				// Checks only the given ids plus their direct dependents that were already in the
				// provider's set.
				return controller.ValidateAffectedResources(GetDeserializedResourceProvider(serializedProvider), resourceIds, skipNonQueryableConnection);
			}
		}

		[WebMethod]
		public Progress GetProgress(string statePocketKey)
		{
			// Takes no write lock, unlike the calls above. The result is null whenever no error
			// checker is stored in the pocket, for example after validation has finished.
			WebServiceHelper.AcquireSession();
			var controller = new ResourceValidationController(statePocketKey);
			return controller.CurrentProgress;
		}

		[WebMethod]
		public bool CurrentUserHasDataSourceDesignPermission()
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				// Asks whether the current user may design OLAP data sources in the current
				// organization.
				return SecurityService.CanDesignType(Organization.Current, typeof(Resources.DataSources.OlapDataSource), GarmeFen.Core.Security.User.CurrentUser);
			}
		}

		[WebMethod]
		public MissingMembersResult GetMissingMembers(string statePocketKey, string serializedMissingMembersProvider)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				IMissingMembersProvider missingMemberProvider = GetDeserializedMissingMembersProvider(serializedMissingMembersProvider);
				return GetMissingMembers(statePocketKey, missingMemberProvider);
			}
		}

		[WebMethod]
		public MissingMembersResult RefreshMissingMembers(string statePocketKey, string serializedMissingMembersProvider)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				IMissingMembersProvider missingMemberProvider = GetDeserializedMissingMembersProvider(serializedMissingMembersProvider);
				// Clears the freshly deserialized provider before it is initialized again, so the
				// members are rebuilt instead of reused.
				missingMemberProvider.Clear();
				return GetMissingMembers(statePocketKey, missingMemberProvider);
			}
		}

		/// <summary>
		/// Shared by the Get and Refresh calls. It stores the provider in the pocket, which the
		/// later MapMember, ClearMapping and Apply calls need.
		/// </summary>
		private static MissingMembersResult GetMissingMembers(string statePocketKey, IMissingMembersProvider missingMemberProvider)
		{
			var controller = new MissingMembersController(statePocketKey);
			return controller.InitializeAndGetMissingMembers(missingMemberProvider);
		}

		[WebMethod]
		public IEnumerable<MissingMemberTreeNode> MapMember(string statePocketKey, DimensionTreeConnectionInfo connection, MissingMemberTreeNode oldNode, TabDropInfo dropInfo)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new MissingMembersController(statePocketKey);
				return controller.MapMember(connection, oldNode, dropInfo);
			}
		}

		[WebMethod]
		public IEnumerable<MissingMemberTreeNode> ClearMapping(string statePocketKey, DimensionTreeConnectionInfo connection, MissingMemberTreeNode node)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new MissingMembersController(statePocketKey);
				return controller.ClearMapping(connection, node);
			}
		}

		[WebMethod]
		public Progress GetMissingMemberProgress(string statePocketKey)
		{
			// Reads the progress tracker of the provider that GetMissingMembers stored under this
			// state pocket key.
			WebServiceHelper.AcquireSession();
			var controller = new MissingMembersController(statePocketKey);
			return controller.CurrentProgress;
		}

		[WebMethod]
		public void ApplyMemberMappings(string statePocketKey)
		{
			using(WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new MissingMembersController(statePocketKey);
				controller.ApplyMemberMappings();
			}
		}

		[WebMethod]
		public void RemoveBrokenFormatting(string statePocketKey)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new MissingMembersController(statePocketKey);
				controller.RemoveBrokenFormatting();
			}
		}

		[WebMethod]
		public void RemoveAllMissingObjects(string statePocketKey)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new MissingMembersController(statePocketKey);
				controller.RemoveAllMissingObjects();
			}
		}

		private static IResourceValidationProvider GetDeserializedResourceProvider(string serializedProvider)
		{
			// The JSON decides which concrete provider type is created. Each provider must
			// round-trip through the same serializer.
			return serializedProvider.LegacyParseJson<IResourceValidationProvider>();
		}

		private static IMissingMembersProvider GetDeserializedMissingMembersProvider(string serializedMissingMembersProvider)
		{
			return serializedMissingMembersProvider.LegacyParseJson<IMissingMembersProvider>();
		}
	}
}
