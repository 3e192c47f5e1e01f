/*
 * Round-trips a merge state through the merge resource serializer. It builds a target pipeline and
 * one additional pipeline with one match mapping and one mapped mapping, plus one match column and
 * one mapped column on the merge. It then serializes, deserializes and compares field by field.
 * Pipelines get fresh Guids on every build, so identity is checked by name or resource id, never
 * by instance.
 */
using System;
using System.Collections.Immutable;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests;

public class MergeResourceSerializationTests
{
    // What a merge resource stores (MergeJsonDataSerializer over the serialization container's merge converter) and reads
    // back: the target pipeline, an additional pipeline with its match and mapped column maps, and the merge's columns.
    [Fact]
    public void A_merge_saved_and_loaded_keeps_its_pipelines_and_column_maps()
    {
        var customers = Pipeline("Customers");
        var prospects = Pipeline("Prospects");
        // MergeState takes, in order: the target, the additional pipelines, the match columns and
        // the mapped columns. In each mapping dictionary the key (LeadNo, LeadName) maps to a
        // tuple whose items read back as AdditionalColumn and DisplayName.
        var merge = new MergeState(customers,
            new IAdditionalPipeline[]
            {
                new AdditionalPipeline(prospects,
                    ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty.Add(new ColumnId("LeadNo"), (new ColumnId("CustomerNo"), new DisplayName("Customer"))),
                    ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty.Add(new ColumnId("LeadName"), (new ColumnId("Name"), new DisplayName("Name"))))
            },
            new[] { (new ColumnId("CustomerNo"), new DisplayName("Customer")) },
            new[] { (new ColumnId("Name"), new DisplayName("Name")) });

        var serializer = MergeJsonDataSerializer.Instance;
        // Serialize's output goes straight into Deserialize, so this only proves the two agree
        // with each other, not any particular stored text.
        var loaded = serializer.Deserialize(serializer.Serialize(merge));

        Assert.Equal("Customers", loaded.MergeTarget.PipelineReference.Name);
        var additional = Assert.Single(loaded.AdditionalPipelines);
        // The loaded pipeline is a new object, so it is matched to the source by resource id.
        Assert.Equal(prospects.PipelineReference.ResourceId, additional.Pipeline.PipelineReference.ResourceId);
        var match = Assert.Single(additional.MatchColumnMappings);
        Assert.Equal("LeadNo", match.Key.Value);
        Assert.Equal("CustomerNo", match.Value.AdditionalColumn.Value);
        Assert.Equal("Customer", match.Value.DisplayName.Value);
        Assert.Equal("Name", Assert.Single(additional.MappedColumnMappings).Value.AdditionalColumn.Value);
        Assert.Equal("CustomerNo", Assert.Single(loaded.MatchColumns).ColumnId.Value);
        Assert.Equal("Name", Assert.Single(loaded.MappedColumns).DisplayName.Value);
    }

    /// <summary>
    /// Each call makes a new model reference and pipeline reference with new Guids and a new
    /// DomainObjectId. The model name is always "Sales"; only the pipeline name varies.
    /// </summary>
    private static ModelPipelineReferenceState Pipeline(string name) =>
        new(new ModelReferenceState(Guid.NewGuid(), "Sales"), new PipelineReferenceState(DomainObjectId.New(), Guid.NewGuid(), name));
}
