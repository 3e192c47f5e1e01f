/*
 * Reads a pipeline reference whose token text is a number.
 */
using System.Globalization;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.TableNodes
{
    public class PipelineTableNode : SyntaxTreeNode, ITableNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // The invariant culture makes parsing independent of locale, so "3" gives 3.
            // Non-numeric or out-of-range text makes int.Parse throw.
            PipelineIndex = int.Parse (treeNode.Token.ValueString, CultureInfo.InvariantCulture);
        }

        public virtual int PipelineIndex {
            get;
            private set;
        }
    }
}
