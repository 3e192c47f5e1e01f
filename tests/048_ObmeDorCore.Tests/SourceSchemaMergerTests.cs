/*
 * Checks SourceSchemaMerger.MergeSchema, which folds additional table schemas into a primary one.
 * Primary columns keep their order and key flags. A same-named additional column widens the string
 * type, from 50 to 100, and supplies its caption. New additional columns are appended but never
 * become keys.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;
using Xunit;

namespace ObmeDor.Core.Tests;

public class SourceSchemaMergerTests
{
    /// <summary>
    /// Only the name, caption, key flag and type vary; the other constructor arguments are fixed.
    /// </summary>
    private static SourceSchemaColumn Column(string name, ISourceDataType type, bool key = false, string caption = null)
        => new(name, caption, key, false, type, null, false, false);

    [Fact]
    public void An_additional_tables_columns_widen_the_primary_ones_and_never_become_keys()
    {
        var primary = new SourceSchema(new[] { Column("Id", new IntegerSourceDataType(), key: true), Column("Name", new StringSourceDataType(50)) });
        var additional = new SourceSchema(new[] { Column("Name", new StringSourceDataType(100), caption: "Nm"), Column("Extra", new StringSourceDataType(10), key: true) });

        var merged = new SourceSchemaMerger().MergeSchema(new[] { additional }, primary);

        Assert.Equal(new[] { "Id", "Name", "Extra" }, merged.Columns.Select(c => c.Name));
        Assert.Equal(new[] { true, false, false }, merged.Columns.Select(c => c.IsKey));
        Assert.Equal(new StringSourceDataType(100), merged.Columns[1].DataType);
        Assert.Equal("Nm", merged.Columns[1].Caption);
        // Id has no counterpart in the additional table, so it keeps its own type.
        Assert.Equal(new IntegerSourceDataType(), merged.Columns[0].DataType);
    }
}
