/*
 * Kinds of operand on either side of a relationship mapping.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public enum SourceRelationshipExpressionType { Column, CaseInsensitiveColumn, Literal, Parameter }
}
