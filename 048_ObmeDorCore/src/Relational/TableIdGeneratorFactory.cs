namespace ObmeDor.Core.Relational;

using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Logging;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

/// <summary>
/// A factory for creating instances of <see cref="ITableIdGenerator"/>.
/// </summary>
[SingleInstance(As = new Type[] { typeof(ITableIdGeneratorFactory) })]
public class TableIdGeneratorFactory : ITableIdGeneratorFactory
{
    /// <summary>
    /// The process id generator .
    /// </summary>
    private IProcessTableIdGenerator processTableIdGenerator;

    /// <summary>
    /// The preview id generator.
    /// </summary>
    private IPreviewTableIdGenerator previewTableIdGenerator;

    /// <summary>
    /// Initializes a new instance of the <see cref="TableIdGeneratorFactory"/> class.
    /// </summary>
    /// <param name="processTableIdGenerator">The process table id generator.</param>
    /// <param name="previewTableIdGenerator">The preview table id generator.</param>
    public TableIdGeneratorFactory(
        IProcessTableIdGenerator processTableIdGenerator,
        IPreviewTableIdGenerator previewTableIdGenerator)
    {
        this.processTableIdGenerator = processTableIdGenerator;
        this.previewTableIdGenerator = previewTableIdGenerator;
    }

    /// <inheritdoc/>
    public ITableIdGenerator CreateForProcess()
    {
        // Each call gives a new wrapper over the same shared generator.
        return new ProcessTableIdGeneratorWrapper(this.processTableIdGenerator);
    }

    /// <inheritdoc/>
    public ITableIdGenerator CreateForPreview(IWarehouseCommandExecutor executor)
    {
        // The executor serves as the preview temp table id provider, so preview ids depend on it.
        return new PreviewTableIdGeneratorWrapper(this.previewTableIdGenerator, executor);
    }

    /// <summary>
    /// Provides a process id generation wrapper.
    /// </summary>
    private class ProcessTableIdGeneratorWrapper : ITableIdGenerator
    {
        /// <summary>
        /// The underlying process generator.
        /// </summary>
        private IProcessTableIdGenerator processTableIdGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessTableIdGeneratorWrapper"/> class.
        /// </summary>
        /// <param name="processTableIdGenerator">The underlying process generator.</param>
        public ProcessTableIdGeneratorWrapper(
            IProcessTableIdGenerator processTableIdGenerator)
        {
            this.processTableIdGenerator = processTableIdGenerator;
        }

        /// <inheritdoc/>
        public ITableId CreateWarehouseTableId(DomainModel.Pipelines.IPipeline pipeline)
        {
            return this.processTableIdGenerator.CreateWarehouseTableId(pipeline);
        }

        /// <inheritdoc/>
        public ITableId CreateHistoryTableId(DomainModel.Pipelines.IPipeline pipeline, DomainModel.Pipelines.Steps.IHistoryStep historyStep)
        {
            // The pipeline argument is ignored here; process ids come from the step or settings
            // alone.
            return this.processTableIdGenerator.CreateHistoryTableId(historyStep);
        }

        /// <inheritdoc/>
        public ITableId CreateRestResultTableId(DomainModel.Pipelines.IPipeline pipeline, DomainModel.Pipelines.Steps.Rest.RestSettings restSettings)
        {
            return this.processTableIdGenerator.CreateRestResultTableId(restSettings);
        }

        /// <inheritdoc/>
        public ITableId CreateForecastingResultTableId(DomainModel.Pipelines.Steps.Forecasting.ForecastingSettings forecastingSettings)
        {
            return this.processTableIdGenerator.CreateForecastingResultTableId(forecastingSettings);
        }

        /// <inheritdoc/>
        public ITableId CreateProcessTimestampTableId()
        {
            return this.processTableIdGenerator.CreateProcessTimestampTableId();
        }
    }

    /// <summary>
    /// Provides a preview id generation wrapper.
    /// </summary>
    private class PreviewTableIdGeneratorWrapper : ITableIdGenerator
    {
        /// <summary>
        /// The underlying preview generator.
        /// </summary>
        private IPreviewTableIdGenerator previewTableIdGenerator;

        /// <summary>
        /// The preview temp table id provider.
        /// </summary>
        private IPreviewTempTableIdProvider tableIdProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewTableIdGeneratorWrapper"/> class.
        /// </summary>
        /// <param name="previewTableIdGenerator">The preview gnerator.</param>
        /// <param name="tableIdProvider">The table id provider.</param>
        public PreviewTableIdGeneratorWrapper(
            IPreviewTableIdGenerator previewTableIdGenerator,
            IPreviewTempTableIdProvider tableIdProvider)
        {
            this.previewTableIdGenerator = previewTableIdGenerator;
            this.tableIdProvider = tableIdProvider;
        }

        /// <inheritdoc/>
        public ITableId CreateWarehouseTableId(DomainModel.Pipelines.IPipeline pipeline)
        {
            return this.previewTableIdGenerator.CreatePreviewWarehouseTableId(pipeline, this.tableIdProvider);
        }

        /// <inheritdoc/>
        public ITableId CreateHistoryTableId(DomainModel.Pipelines.IPipeline pipeline, DomainModel.Pipelines.Steps.IHistoryStep historyStep)
        {
            return this.previewTableIdGenerator.CreatePreviewHistoryTableId(pipeline, historyStep, this.tableIdProvider);
        }

        /// <inheritdoc/>
        public ITableId CreateRestResultTableId(DomainModel.Pipelines.IPipeline pipeline, DomainModel.Pipelines.Steps.Rest.RestSettings restSettings)
        {
            return this.previewTableIdGenerator.CreatePreviewRestResultTableId(pipeline, restSettings, this.tableIdProvider);
        }

        /// <inheritdoc/>
        public ITableId CreateForecastingResultTableId(DomainModel.Pipelines.Steps.Forecasting.ForecastingSettings forecastingSettings)
        {
            // Forecasting ids skip the temp table provider, unlike the other preview ids.
            return this.previewTableIdGenerator.CreateForecastingResultTableId(forecastingSettings);
        }

        /// <inheritdoc/>
        public ITableId CreateProcessTimestampTableId()
        {
            return this.previewTableIdGenerator.CreateProcessTimestampTableId(this.tableIdProvider);
        }
    }
}
