/*
 * Holds a loader's key columns, one primary key reference plus a read-only list of additional
 * keys, and its step data info. Additional keys are added by reference and removed by ColumnId one
 * at a time, all keys can be cleared, or primary and additional keys replaced together through
 * SetKeys.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILoaderState
{
    ILocalColumnReference PrimaryKeyColumnReference { get; }
    IReadOnlyList<ILocalColumnReference> AdditionalKeyColumnReferences { get; }
    void ClearKeys();
    void AddAdditionalKey(ILocalColumnReference key);
    void RemoveAdditionalKey(ColumnId key);
    void SetKeys(ILocalColumnReference primaryKeyColumnId, IEnumerable<ILocalColumnReference> additionalKeys);
    IStepDataInfo DataInfo { get; }
}
