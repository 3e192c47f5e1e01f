/*
 * Pairs a column with the id of its master column.
 */
namespace ObmeDor.UI.Models.Step;

public record ColumnWithMasterId(
    Core.Relational.IColumn Column,
    Core.Relational.ColumnId MasterId);
