/*
 * Contracts for evaluating a cell set resource against a cube. A factory makes one evaluator per
 * CellSetResource. The evaluator returns a CellSetSnapshot for the whole set, for one paging
 * rectangle, or for a page where the levels are already known, and it can also report the query
 * size or its MDX text without fetching cells. ICellSetNode is a header node in the cell set
 * trees. The diagnostic evaluator takes the original and the modified query together with an MDX
 * generator and a connection, and IMdxGenerator produces MDX for one page of a query.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    public interface ICellSetEvaluator
    {
        CellSetSnapshot Evaluate();

        CellSetSnapshot Evaluate(IPagingRectangle page);

        /// <summary>
        /// knownLevels is a sequence of level sequences, passed with the page so the evaluator
        /// receives those levels up front.
        /// </summary>
        CellSetSnapshot Evaluate(IPagingRectangle page, IEnumerable<IEnumerable<IPelvazoLevel>> knownLevels);
        Size EvaluateQueryDimensions();

        string GetMdx();

        /// <summary>
        /// Settable on the evaluator itself, so it can change between Evaluate calls and affect
        /// later ones.
        /// </summary>
        bool ShowHiddenMembers { get; set; }
    }

    public interface ICellSetEvaluatorFactory
    {
        ICellSetEvaluator Create(CellSetResource resource);
    }

    /// <summary>
    /// The node is a tree node of its own type, so children and parents are cell set nodes as well.
    /// </summary>
    public interface ICellSetNode : ITreeNode<ICellSetNode>
    {
        IPelvazoMember Member { get; }
        IPelvazoTuple Tuple { get; }
        string Hierarchy { get; }
        int LNum { get; }
        bool IsLeafMember { get; }
        bool IsBlank { get; }
        bool IsSummary { get; }
        bool IsAggregate { get; }
        string Caption { get; }
        DateTime? Date { get; }
        /// <summary>
        /// This NodeMemberHash is the key that ICellSetSnapshot.GetMember takes to return the
        /// member.
        /// </summary>
        NodeMemberHash MemberHash { get; }
    }

    public interface ICellSetDiagnosticQueryEvaluator
    {
        /// <summary>
        /// Unlike ICellSetEvaluator, returns a raw IPelvazoCellSet rather than a snapshot.
        /// </summary>
        IPelvazoCellSet Evaluate(
            AnalysisQuery originalQuery,
            AnalysisQuery modifiedQuery,
            IPagingRectangle page,
            IMdxGenerator mdxGenerator,
            ICubeConnectionInfo connection,
            CubeQueryDetails cubeQueryDetails);
    }

    public interface IMdxGenerator
    {
        GarmeFen.Resources.Olap.Mdx.IMdx<IPelvazoCellSet> GenerateMdx(AnalysisQuery viewQuery, IPagingRectangle page);
    }
}
