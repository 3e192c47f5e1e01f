/*
 * Folds a list of source schemas into a primary schema one at a time, giving the union of columns
 * by name. Columns found only in the accumulated schema are kept as they are. Columns found only
 * in the incoming schema are added, but never as keys. Columns found in both are merged field by
 * field, and the key flag is taken from the accumulated side. As a result, only columns that are
 * keys in the primary schema stay keys.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Autofac;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = [typeof(ISourceSchemaMerger)])]
public class SourceSchemaMerger : ISourceSchemaMerger
{
    /// <summary>
    /// An empty list returns the primary schema unchanged. Otherwise each schema is merged in list
    /// order into the running result.
    /// </summary>
    public ISourceSchema MergeSchema(IReadOnlyList<ISourceSchema> schemas, ISourceSchema primarySourceSchema) 
        => schemas.Aggregate(primarySourceSchema, MergeSchema);

    /// <summary>
    /// Names keep first-seen order. For example, accumulated [A, B] merged with new [B, C] gives A
    /// and B from the accumulated side, then C, with B merged.
    /// </summary>
    private static ISourceSchema MergeSchema(ISourceSchema accumulatedSchema, ISourceSchema newSchema)
        => new SourceSchema(accumulatedSchema.Columns.Concat(newSchema.Columns)
                                .Select(c => c.Name)
                                .Distinct()
                                .Select(c => GetColumn(c, accumulatedSchema, newSchema)));

    /// <summary>
    /// Each name comes from the union of both schemas, so at least one lookup finds a column.
    /// </summary>
    private static SourceSchemaColumn GetColumn(string columnName, ISourceSchema accumulatedSchema, ISourceSchema newSchema)
    {
        var existingColumn = accumulatedSchema.GetColumn(columnName);
        var sourceColumn = newSchema.GetColumn(columnName);

        if (existingColumn == null)
        {
            return GetAdditionalColumn(sourceColumn);
        }

        if (sourceColumn == null)
        {
            return existingColumn;
        }

        return MergeColumns(existingColumn, sourceColumn);
    }

    /// <summary>
    /// A copy with IsKey cleared, so a later schema cannot add key columns.
    /// </summary>
    private static SourceSchemaColumn GetAdditionalColumn(SourceSchemaColumn sourceColumn) 
        => sourceColumn with { IsKey = false };

    /// <summary>
    /// Caption and description prefer the accumulated value and fall back to the new one. Required
    /// flags are ORed, and the system flag holds only if both columns are system. The data type
    /// becomes the common modeller type of both, converted back to a source type.
    /// </summary>
    private static SourceSchemaColumn MergeColumns(SourceSchemaColumn existingColumn, SourceSchemaColumn newColumn)
    {
        var name = existingColumn.Name;
        var caption = existingColumn.Caption ?? newColumn.Caption;
        var description = existingColumn.Description ?? newColumn.Description;
        var isRequired = existingColumn.IsRequired || newColumn.IsRequired;
        var isSystem = existingColumn.IsSystem && newColumn.IsSystem;
        var dataType = new SourceDataTypeConverter().ToSourceDataType(
            existingColumn.DataType.ToModellerDataType().GetCommonDataType(newColumn.DataType.ToModellerDataType()));
        var isRequiredForDeletes = existingColumn.IsRequiredForDeletes || newColumn.IsRequiredForDeletes;

        return new SourceSchemaColumn(name, caption, existingColumn.IsKey, isRequired, dataType, description, isSystem, isRequiredForDeletes);
    }
}
