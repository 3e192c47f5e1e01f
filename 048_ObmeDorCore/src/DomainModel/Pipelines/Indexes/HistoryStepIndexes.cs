/*
 * Builds a history lookup index for a pipeline that has a history step, as reported by the
 * injected provider. The index covers the pipeline's warehouse key columns without the revision id
 * column, followed by the revision start and revision end columns. It is placed only in the
 * warehouse. A pipeline without a history step, or whose schema lacks any of the three revision
 * columns, yields no index.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

[SingleInstance]
public class HistoryStepIndexes : ISystemPipelineIndexes
{
    private readonly IHistoryStepProvider _historyStepProvider;

    public HistoryStepIndexes(IHistoryStepProvider historyStepProvider)
    {
        _historyStepProvider = historyStepProvider;
    }

    public IEnumerable<ISystemPipelineIndex> Get(IPipeline pipeline)
    {
        return GetHistoryRevisionStartAndEndIndex(pipeline).AsIEnumerable();
    }

    private Maybe<ISystemPipelineIndex> GetHistoryRevisionStartAndEndIndex(IPipeline pipeline)
    {
        IHistoryStep? historyStep = _historyStepProvider.GetHistoryStep(pipeline);

        if (historyStep == null)
            return Maybe.None<ISystemPipelineIndex>();

        return CreateHistoryRevisionStartAndEndIndex(pipeline, historyStep);
    }

    private static Maybe<ISystemPipelineIndex> CreateHistoryRevisionStartAndEndIndex(IPipeline pipeline,
        IHistoryStep historyStep)
    {
        IPipelineTableSchema schema = pipeline.Schema;
        IColumn? revisionIdColumn = schema[historyStep.HistorySettings.RevisionColumnSettings.OutputColumnId];
        IColumn? revisionStart = schema[historyStep.HistorySettings.RevisionStartColumnSettings.OutputColumnId];
        IColumn? revisionEnd = schema[historyStep.HistorySettings.RevisionEndColumnSettings.OutputColumnId];

        // All three revision columns must resolve. The id column is used only to be filtered out
        // of the keys, yet its absence still suppresses the whole index.
        if (revisionIdColumn == null || revisionStart == null || revisionEnd == null)
        {
            return Maybe.None<ISystemPipelineIndex>();
        }

        // Column order is keys first, then start, then end. For example, keys (A, RevisionId) give
        // the index columns A, RevisionStart, RevisionEnd.
        IEnumerable<IColumn> columns = [
            ..pipeline.WarehouseKeyColumns(schema).Where(c => c.Id != revisionIdColumn.Id),
            revisionStart,
            revisionEnd
        ];

        return new SystemPipelineIndex(
            string.Format(SystemIndexText.HistoryLookupIndexName, historyStep.Name),
            SystemIndexText.HistoryLookupIndexDesc, false,
            columns.Select(c => new PipelineIndexColumn(PipelineIndexColumnId.New(), new LocalColumnReference(c)))
                .ToList(),
            PipelineIndexLocation.Warehouse);
    }
}
