/*
 * Visitor contract with one method per table-reference node kind, each returning the visitor's
 * chosen result type.
 */
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;


namespace ObmeDor.SqlParser.Visitors;

public interface ITableNodeVisitor<out T>
{
    T Visit(IdentifierNode identifierNode);
    T Visit(QualifiedTableNameNode qualifiedTableNameNode);
    T Visit(InTableNode inTableNode);
    T Visit(PipelineTableNode pipelineTableNode);
}
