/*
 * Turns one Irony parse tree node into a node of covariant type T.
 */
using Irony.Parsing;

namespace ObmeDor.SqlParser.Grammar;

public interface IAstNodeFactory<out T>
{
    public T CreateAstNode(ParseTreeNode parseNode);
}
