/*
 * Marks function calls as aggregates, with no members of its own.
 */
namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
    public class AggregateFunctionNode : FunctionNode
    {
    }
}
