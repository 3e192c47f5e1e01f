/*
 * Marks a table reference with no data of its own.
 */
using Irony.Ast;

namespace ObmeDor.SqlParser.SyntaxTree.TableNodes
{
    public class InTableNode : SyntaxTreeNode, ITableNode
    {
    }
}
