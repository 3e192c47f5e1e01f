/*
 * Marks function calls as non-deterministic, with no members of its own.
 */
namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
    public class NonDeterministicFunctionNode : FunctionNode
    {
    }
}
