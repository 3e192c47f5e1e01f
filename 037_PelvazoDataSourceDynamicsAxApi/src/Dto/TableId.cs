/*
 * Identifies a table by schema and table name; as a record, instances compare by value.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

public record TableId(string Schema, string Table);
