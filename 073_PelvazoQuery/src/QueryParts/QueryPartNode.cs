/*
 * Presents a query part as a tree node. Children are computed on demand from the query part's own
 * structure, and ToString gives a short label for debugger views.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Pelvazo.Collections.Trees;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace Pelvazo.Query.QueryParts
{
    public class QueryPartNode : ITreeNode<QueryPartNode>
    {
        public QueryPartNode(IQueryPart queryPart)
        {
            QueryPart = queryPart;
        }

        /// <summary>
        /// The <see cref="IQueryPart"/> this <see cref="TreeNode{T}"/> represents
        /// </summary>
        public IQueryPart QueryPart { get; private set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public QueryPartNode Parent { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public IEnumerable<QueryPartNode> Children
        {
            get
            {
                // The lambda captures pastRoot, so it returns false on its first call and true on
                // every later call. Skip(1) drops the first part yielded. ToList builds new
                // QueryPartNode objects on each read of Children.
                var pastRoot = false;
                return QueryPartTraversal.RecurseOnQuery(QueryPart, _ => true, recursePredicate: _ => { var onRoot = pastRoot; pastRoot = true; return onRoot; }, recursed: out _).Skip(1).Select(qp => new QueryPartNode(qp)).ToList();
            }
        }

        public override string ToString()
        {
            if (QueryPart is TypedTemplateInstance tpi) { return tpi.ToString(); }
            // For example, type Member with unique name "[A].[B]" and caption "B" gives "Member
            // [A].[B] 'B'". Without a caption or a unique name, just the type name remains.
            var caption = QueryPart.Caption.IsNotEmpty() ? " '" + QueryPart.Caption + "'" : string.Empty;
            var uname = QueryPart.IfIs<IHasAUniqueName, string>(u => " " + u.UniqueName) ?? string.Empty;

            return QueryPart.GetType().Name + uname + caption;
        }
    }
}
