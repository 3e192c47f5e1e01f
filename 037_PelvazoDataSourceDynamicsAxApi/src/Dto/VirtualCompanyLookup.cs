/*
 * Groups a SourceRelationship with the source column name and target column used for lookup.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

public record VirtualCompanyLookup(SourceRelationship Relationship, string SourceColumnName, string TargetColumn);
