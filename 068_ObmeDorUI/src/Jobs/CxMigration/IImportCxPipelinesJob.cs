/*
 * Disposable job contract that holds the list of per-pipeline import jobs it groups.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IImportCxPipelinesJob : IJob, IDisposable
    {
        IReadOnlyList<IImportCxPipelineJob> ImportPipelineJobs { get; }
    }
}
