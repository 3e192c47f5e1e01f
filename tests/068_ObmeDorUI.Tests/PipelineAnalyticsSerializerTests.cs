/*
 * Round-trips a pipeline's analytics through PipelineAnalyticsSerializer: the serialized form is
 * applied straight back to the same pipeline. The pipeline has dimension analytics turned on and
 * one two-level hierarchy whose enabled flag is off. The assertions read that hierarchy back.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Copilot.PipelineSummary;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.UI.Tests;

public class PipelineAnalyticsSerializerTests
{
    // The copilot's pipeline analytics, applied back unchanged, leave a disabled hierarchy as it was: same id, name and levels.
    [Fact]
    public void Analytics_applied_back_unchanged_keep_a_disabled_hierarchy()
    {
        var pipeline = new PipelineState(new PipelineName(new LocalizableString("Orders"), new DatabaseName("Orders"), true),
            new FromDataSourceTableLoaderState(new DataSourceReferenceState(DomainObjectId.New(), Guid.NewGuid(), "ERP"), new VirtualTableId("dbo", "Order"), AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh));
        // Dimension analytics are on, so the hierarchy's own flag is the only thing disabled.
        pipeline.Analytics.DimensionAnalytics.Enabled = true;
        // Id and name are both Geography, the levels are Country then City, and one of the two
        // false arguments is the Enabled flag that the assertion later expects back as false.
        pipeline.Analytics.AddHierarchy(new HierarchyAnalytics(new HierarchyId("Geography"), new LocalizableString("Geography"), new LocalizableString(""), false,
            [new HierarchyLevel(new ColumnId("Country")), new HierarchyLevel(new ColumnId("City"))], false));

        PipelineAnalyticsSerializer.ApplyPipelineAnalytics(pipeline, PipelineAnalyticsSerializer.SerializedPipelineAnalytics(pipeline));

        // Single also shows that applying the analytics does not add a second copy of the
        // hierarchy.
        var hierarchy = Assert.Single(pipeline.Analytics.DimensionHierarchies);
        Assert.Equal(("Geography", "Geography", false), (hierarchy.Id.Value, hierarchy.Name.DefaultCultureValue, hierarchy.Enabled));
        // The level order Country, City must survive the round trip.
        Assert.Equal(new[] { "Country", "City" }, hierarchy.Levels.Select(l => l.AttributeId.Value).ToArray());
    }
}
