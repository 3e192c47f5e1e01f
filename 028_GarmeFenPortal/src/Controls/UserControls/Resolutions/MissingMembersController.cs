/*
 * Serves the missing-members dialog's requests by keeping one IMissingMembersProvider in the
 * controller's state pocket. InitializeAndGetMissingMembers must run first, because it stores and
 * initializes the provider. Later requests build a fresh controller with the same statePocketKey
 * and read the provider back from the pocket. Every action creates a new context from that
 * provider through the injected MissingMembersContextFactory and hands the work to it.
 */
using System.Collections.Generic;
using System.Web;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	/// <summary>
	/// Provides the interface through which the MissingMembers dialog interacts with the server.
	/// </summary>
	public class MissingMembersController : Controller
	{
		/// <summary>
		/// Fixed slot name for the provider inside the state pocket. Every controller that shares
		/// the pocket sees the same provider.
		/// </summary>
		private const string ProviderStatePocketKey = "CF243FDB-B9E0-4C12-A38C-A734A9A7E780";
		MissingMembersContextFactory _missingMemberContextFactory;


		public MissingMembersController(string statePocketKey) : base(statePocketKey)
		{
			// The factory is supplied through FakeInjection when the controller is built, not
			// passed in by the caller.
			FakeInjection.Construct.With((MissingMembersContextFactory missingMemberContextFactory) =>
				_missingMemberContextFactory = missingMemberContextFactory);
		}

		/// <summary>
		/// Casts whatever is in the slot. Reading it before InitializeAndGetMissingMembers has
		/// stored a provider gives null or a cast failure to the callers below.
		/// </summary>
		IMissingMembersProvider Provider
		{
			get { return (IMissingMembersProvider) StatePocket[ProviderStatePocketKey]; }
			set { StatePocket[ProviderStatePocketKey] = value; }
		}

		public MissingMembersResult InitializeAndGetMissingMembers(IMissingMembersProvider missingMemberProvider)
		{
			// Stored before Initialize, so a progress request made while initialization runs can
			// already find the provider.
			Provider = missingMemberProvider;
			Provider.Initialize();
			return _missingMemberContextFactory.CreateContext(Provider).BuildMissingMembers();
		}

		public IEnumerable<MissingMemberTreeNode> MapMember(DimensionTreeConnectionInfo connection, MissingMemberTreeNode oldNode, TabDropInfo dropInfo)
		{
			return _missingMemberContextFactory.CreateContext(Provider).MapMember(connection, oldNode, dropInfo);
		}

		public IEnumerable<MissingMemberTreeNode> ClearMapping(DimensionTreeConnectionInfo connection, MissingMemberTreeNode node)
		{
			return _missingMemberContextFactory.CreateContext(Provider).ClearMapping(connection, node);
		}

		public void ApplyMemberMappings()
		{
			_missingMemberContextFactory.CreateContext(Provider).ApplyMemberMappings();
		}

		public void RemoveBrokenFormatting()
		{
			_missingMemberContextFactory.CreateContext(Provider).RemoveBrokenFormatting();
		}

		public void RemoveAllMissingObjects()
		{
			_missingMemberContextFactory.CreateContext(Provider).RemoveAllMissingObjects();
		}

		/// <summary>
		/// Reads progress from the stored provider's tracker. That tracker must implement
		/// IProvidesProgress.
		/// </summary>
		public Progress CurrentProgress
		{
			get { return ((IProvidesProgress)Provider.ProgressTracker).CurrentProgress; }
		}
	}
}
