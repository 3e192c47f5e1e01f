using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Serialization.Converters;
using Xunit;
using SerializedPipelineResource = ObmeDor.UI.Resources.SerializationModels.PipelineResource;
using SerializedAttributeAnalytics = ObmeDor.UI.Resources.SerializationModels.AttributeAnalytics;
using SerializedPipelineIndex = ObmeDor.UI.Resources.SerializationModels.PipelineIndex;

namespace ObmeDor.UI.Tests
{
    public class PipelineResourceConverterTests
    {
        // A stored pipeline (the resource JSON model) with a primary key, a warehouse key, an index and an attribute
        // named by another column is read back into a pipeline resource that refers to the same columns.
        [Fact]
        public void A_stored_pipeline_with_keys_an_index_and_a_name_column_loads_with_those_column_references()
        {
            // Every type lookup on the manager yields a NullResourceTypeInfo; this is an
            // assignment to a static instance, so it stays in effect after this test ends.
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
            // Three distinct ids let each assertion tell which stored field a reference came from;
            // code is used twice, as warehouse key and as index column.
            ColumnId key = ColumnId.New(), code = ColumnId.New(), name = ColumnId.New();
            var stored = new SerializedPipelineResource
            {
                ResourceId = Guid.NewGuid(),
                Name = "Customers",
                PrimaryKeyColumn = key,
                AdditionalWarehouseKeys = [code],
                Indexes = [new SerializedPipelineIndex { Name = "By code", Columns = [code] }],
                SemanticLayer = new()
                {
                    IsDimension = true,
                    Attributes = new SortedDictionary<ColumnId, SerializedAttributeAnalytics>
                    {
                        [key] = new() { Caption = "Customer", CustomLinkTemplate = "", NameColumn = name },
                    },
                },
            };

            var loaded = Assert.IsType<PipelineResource>(new PipelineResourceConverter(Mock.Of<IStepSchemaBuilder>()).ToDomain(stored));

            Assert.Equal(key, loaded.Data.Analytics.PrimaryKeyColumnReference.ColumnId);
            // Single() also requires that exactly one warehouse key, one index and one index
            // column were carried over.
            Assert.Equal(code, loaded.Data.AdditionalWarehouseKeys.Single().ColumnId);
            Assert.Equal(code, loaded.Data.UserIndexes.Single().Columns.Single().Column.ColumnId);
            // The attribute dictionary is keyed by the primary key column, so ColumnAnalytics[key]
            // finds the attribute whose NameColumn was stored as name.
            Assert.Equal(name, loaded.Data.Analytics.ColumnAnalytics[key].AttributeAnalytics.NameColumn.ColumnId);
        }
    }
}
