/*
 * Holds the missing-member tree nodes found for one cube, together with the connection used to
 * look them up.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	public class ClientCubeMissingMembers
	{
		public ClientCubeMissingMembers(IEnumerable<MissingMemberTreeNode> missingMembers, DimensionTreeConnectionInfo connection, string cubeName)
		{
			Connection = connection;
			CubeName = cubeName;
			// Takes a snapshot, so the caller's sequence is enumerated only once, here.
			MissingMembers = missingMembers.ToList();
		}

		public DimensionTreeConnectionInfo Connection { get; private set; }

		public string CubeName { get; private set; }

		public IEnumerable<MissingMemberTreeNode> MissingMembers { get; private set; }
	}
}
