/*
 * Declares a job that also exposes a preview pipelines job, and reports any warehouse failure
 * through Exception.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IBootstrappingPreviewPipelinesJob : IJob, IPreviewPipelinesJobProvider
    {
        WarehouseException Exception { get; }
    }
}
