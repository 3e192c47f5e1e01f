/*
 * Exposes two non-null staging table repositories of the same type, one for published staging and
 * one for preview.
 */
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ITableRepository
{
    [NotNull]
    IDataSupplierPipelinePublishedStagingTableRepository StagingTableRepository { get; }

    [NotNull]
    IDataSupplierPipelinePublishedStagingTableRepository PreviewStagingTableRepository { get; }
}
