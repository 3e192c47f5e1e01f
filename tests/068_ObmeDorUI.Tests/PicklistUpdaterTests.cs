/*
 * Checks PicklistUpdater.UpdateEnum. The fetcher mock returns one row for the pipeline, and the
 * repository mock captures the UserEnum written for the model. The assertions tie the stored enum
 * to the source pipeline's id, to an Integer type taken from the integer primary-key column, and
 * to a single member built from the row.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers.Helper;
using Xunit;

namespace ObmeDor.UI.Tests;

public class PicklistUpdaterTests
{
    /// <summary>
    /// The enum's data type follows the pipeline's integer key column, and its members come from
    /// the fetched rows.
    /// </summary>
    [Fact]
    public async Task A_picklist_pipelines_fetched_members_replace_the_models_enum_typed_by_its_integer_key()
    {
        var key = new Column(new ColumnId("Code"), new DisplayName("Code"), new IntegerDataType());
        var pipelineId = DomainObjectId.New();
        var pipeline = Mock.Of<IPipeline>(p => p.Id == pipelineId
                                               && p.Schema == new PipelineTableSchema(new IColumn[] { key })
                                               && p.Analytics.PrimaryKeyColumnReference == new LocalColumnReference(key));
        IReadOnlyList<EnumRow> rows = new[] { new EnumRow(new DataTypeWithValue(StringDataType.Default, "North"), new DataTypeWithValue(new IntegerDataType(), 1)) };
        // Returns a completed task holding the rows, for this pipeline instance and any token.
        var fetcher = Mock.Of<IPipelinePicklistFetcher>(f => f.FetchEnumMembers(pipeline, It.IsAny<CancellationToken>()) == Task.FromResult(rows));
        var modelId = Guid.NewGuid();
        UserEnum stored = null;
        var repository = new Mock<IEnumRepository>();
        // Keeps the last enum passed to UpdateEnum for this model; it stays null if the updater
        // never stores one.
        repository.Setup(r => r.UpdateEnum(modelId, It.IsAny<UserEnum>())).Callback((Guid _, UserEnum e) => stored = e);

        await new PicklistUpdater(fetcher, repository.Object).UpdateEnum(modelId, pipeline, CancellationToken.None);

        Assert.Equal(pipelineId.Value, stored.SourcePipelineId);
        Assert.Equal(EnumType.Integer, stored.DataType);
        // Value "1" comes from the integer 1 and caption "North" from the string column. Because
        // the test compares against a freshly built member, it relies on UserEnumMember comparing
        // by value and caption.
        Assert.Equal(new UserEnumMember("1", "North"), Assert.Single(stored.Members));
    }
}
