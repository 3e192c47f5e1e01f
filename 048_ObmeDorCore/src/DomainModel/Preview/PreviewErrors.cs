/*
 * Data types that describe preview failures. PreviewException carries a PreviewErrors, which holds
 * either per-pipeline and per-script error lists or a single bootstrap warehouse error. Each
 * per-pipeline record keeps one nullable message per stage (loader data source, loader warehouse,
 * steps and finalize), where null means that stage reported nothing.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Preview
{
    public class PreviewException : Exception
    {
        /// <summary>
        /// The base Exception is given no message, so the details live only in Errors.
        /// </summary>
        public PreviewException(PreviewErrors errors)
        {
            Errors = errors;
        }

        public PreviewErrors Errors { get; private set; }
    }

    public class PreviewErrors
    {
        public PreviewErrors(IReadOnlyList<PipelinePreviewError> pipelineErrors,
            IReadOnlyList<ProcessScriptPreviewError> processScriptErrors)
        {
            PipelineErrors = pipelineErrors;
            ProcessScriptErrors = processScriptErrors;
        }

        /// <summary>
        /// For a failure of the warehouse bootstrap itself. Both lists are set to empty lists
        /// rather than null, so callers can iterate them without checking.
        /// </summary>
        public PreviewErrors(string bootstrapWarehouseError)
            : this(new List<PipelinePreviewError>(), new List<ProcessScriptPreviewError>())
        {
            BootstrapWarehouseError = bootstrapWarehouseError;
        }

        [CanBeNull]
        public string BootstrapWarehouseError { get; private set; }

        public IReadOnlyList<PipelinePreviewError> PipelineErrors { get; private set; }
        public IReadOnlyList<ProcessScriptPreviewError> ProcessScriptErrors { get; private set; }
    }

    public class PipelinePreviewError
    {
        public PipelinePreviewError(DomainModel.Pipelines.IPipeline pipeline)
        {
            Pipeline = pipeline;
        }

        public DomainModel.Pipelines.IPipeline Pipeline { get; private set; }

        [CanBeNull]
        public string LoaderDataSourceError { get; set; }

        [CanBeNull]
        public string LoaderWarehouseError { get; set; }

        [CanBeNull]
        public StepPreviewError StepError { get; set; }

        [CanBeNull]
        public string FinalizeError { get; set; }
    }

    public class StepPreviewError
    {
        public StepPreviewError(Pipelines.Steps.IStep step, string error)
        {
            Step = step;
            Error = error;
        }

        public Pipelines.Steps.IStep Step { get; private set; }
        public string Error { get; set; }
    }

    public class ProcessScriptPreviewError
    {
        public ProcessScriptPreviewError(string scriptName, int statementNumber)
        {
            ScriptName = scriptName;
            StatementNumber = statementNumber;
        }

        public string ScriptName { get; private set; }
        /// <summary>
        /// Number of the failing statement within the named script, as reported by its statement
        /// job.
        /// </summary>
        public int StatementNumber { get; private set; }
        public string Error { get; set; }
    }
}
