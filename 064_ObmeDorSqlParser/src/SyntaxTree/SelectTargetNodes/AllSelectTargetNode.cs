/*
 * Stands for selecting all columns and reads no child data.
 */
using Irony.Ast;

namespace ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes
{
    public class AllSelectTargetNode : SyntaxTreeNode, ISelectTargetNode
    {
    }
}
