/*
 * Checks a query loader's column names and throws InvalidLoaderSchemaException when a name is
 * empty or null, or when a name is duplicated.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class QueryLoaderColumnNameValidator : IQueryLoaderColumnNameValidator
{
    public void Validate(IReadOnlyList<string> columnNames)
    {
        // Emptiness is checked for every name before duplicates, so a list with both faults
        // reports the empty name.
        columnNames.ForEach(ThrowIfEmpty);
        var duplicateColumnNames = columnNames
                                   .GroupBy(name => name)
                                   .Where(g => g.CountExceeds(1))
                                   .Select(g => g.Key)
                                   .ToList();
        // Only the first duplicate in order of appearance is reported, so ["A","B","A","B"] names
        // "A". The default string comparison is case-sensitive, so "Id" and "id" pass.
        if (duplicateColumnNames.Any())
            throw new InvalidLoaderSchemaException(
                LoaderSchemaErrorText.DuplicateColumnNameError.FormatWith(duplicateColumnNames.First()));
    }

    private static void ThrowIfEmpty(string columnName)
    {
        if (columnName.IsNullOrEmpty())
            throw new InvalidLoaderSchemaException(LoaderSchemaErrorText.EmptyColumnNameError);
    }
}
