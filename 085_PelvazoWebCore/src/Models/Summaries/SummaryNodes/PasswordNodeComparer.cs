/*
 * Compares password nodes without putting their values into any display node. Every pair is a
 * Candidate match, and AreSame compares the Password values directly. The difference node shows
 * the hidden-password text on both sides in place of either value.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	public class PasswordNodeComparer : ISummaryNodeComparer<PasswordNode>
	{
		public MatchConfidence IsMatch(PasswordNode from, PasswordNode to)
		{
			return MatchConfidence.Candidate;
		}
		
		public bool AreSame(PasswordNode from, PasswordNode to)
		{
			return from.Password == to.Password;
		}
		
		public bool AreChildrenOrdered(PasswordNode node)
		{
			return false;
		}
		
		public CompareChildren ChildComparison(PasswordNode node)
		{
			return CompareChildren.Individually;
		}
		
		public IDifferenceDisplayNode CreateDifferenceNode(PasswordNode from, PasswordNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			// Both sides get the same placeholder, so the display marks a change without revealing
			// the old or new password.
			return new ValueDiffNode(WebCoreText.PasswordHidden, WebCoreText.PasswordHidden); 
		}
		
		public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<PasswordNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			return new ConflictNode<PasswordNode>(versions, null);
		}
	}
}
