/*
 * Job contract that exposes the messages gathered while configuring imported pipelines.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IConfigureImportedPipelinesJob : IJob
    {
        IReadOnlyList<string> Messages { get; }
    }
}
