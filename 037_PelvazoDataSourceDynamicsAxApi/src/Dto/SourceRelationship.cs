/*
 * Records describing a named relationship from a foreign-key table to a primary-key table.
 */
using Pelvazo.DataSource.Api;

namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;
public record SourceRelationship( string Name, TableId ForeignKey, TableId PrimaryKey, SourceRelationshipMapping[] Mappings );
/// <summary>
/// Pairs one foreign-key expression with its matching primary-key expression.
/// </summary>
public record SourceRelationshipMapping( SourceRelationshipMappingExpression ForeignKey, SourceRelationshipMappingExpression PrimaryKey );
