/*
 * An abstract record base with four sealed-in-shape value cells: text, LocalDate, int and decimal,
 * each compared by value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using NodaTime;

public abstract record DataEntryCell
{
}

public record StringCell(string Value) : DataEntryCell;

public record DateCell(LocalDate Date) : DataEntryCell;

public record IntegerCell(int Value) : DataEntryCell;

public record NumericCell(decimal Value) : DataEntryCell;
