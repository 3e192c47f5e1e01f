/*
 * Picks how a pipeline's data load runs from the requested process options and the pipeline's
 * derived incremental configuration, and pairs that choice with the pipeline's SynchronizeDeletes
 * flag.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    [SingleInstance(As = new[] {typeof(IProcessIncrementalLoadSettingsFactory)})]
    internal class ProcessIncrementalLoadSettingsFactory : IProcessIncrementalLoadSettingsFactory
    {
        private readonly IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration;

        public ProcessIncrementalLoadSettingsFactory(IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration)
        {
            this.derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
        }

        public ProcessIncrementalLoadSettings CreateProcessIncrementalLoadSettings(IPipeline pipeline, ProcessOptions processOptions)
        {
            return new ProcessIncrementalLoadSettings(GetProcessIncrementalLoadType(pipeline, processOptions), pipeline.SynchronizeDeletes);
        }

        private ProcessIncrementalLoadType GetProcessIncrementalLoadType(IPipeline pipeline, ProcessOptions processOptions)
        {
            // FullRefresh always gives a full load, whatever the pipeline is configured for.
            // Default and Quick read the pipeline's configured default or quick incremental type
            // and convert it to a process load type. Any other value throws
            // ArgumentOutOfRangeException.
            return processOptions.ProcessDataLoadType switch
            {
                ProcessDataLoadType.FullRefresh => ProcessIncrementalLoadType.FullLoad,
                ProcessDataLoadType.Default => derivedIncrementalLoadTypeConfiguration.Get(pipeline)
                    .DefaultIncrementalType.ToProcessIncrementalLoadType(),
                ProcessDataLoadType.Quick => derivedIncrementalLoadTypeConfiguration.Get(pipeline).QuickIncrementalType.ToProcessIncrementalLoadType(),
                _ => throw new ArgumentOutOfRangeException(nameof(ProcessDataLoadType))
            };
        }
    }
}
