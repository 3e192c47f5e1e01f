/*
 * Declares a step SQL expression preview job that reports a general Exception, not a
 * WarehouseException, beside its PreviewResult.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewStepSqlExpressionJob : IJob
    {
        Exception Exception { get; }
        PreviewResult PreviewResult { get; }
    }
}
