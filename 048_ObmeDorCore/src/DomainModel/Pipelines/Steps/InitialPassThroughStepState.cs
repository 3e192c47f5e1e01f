namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    using System;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

    /// <summary>
    /// The pass through step state record.
    /// </summary>
    public record InitialPassThroughStepState : StepState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitialPassThroughStepState"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="inputSchema">
        /// The input schema.
        /// </param>
        public InitialPassThroughStepState(string name, IPipelineTableSchema inputSchema)
            : base(Guid.NewGuid(), name, inputSchema)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InitialPassThroughStepState"/> class.
        /// </summary>
        /// <param name="id">
        /// The step id.
        /// </param>
        /// <param name="name">
        /// The step name.
        /// </param>
        /// <param name="calculationTransformSettings">
        /// The calculations.
        /// </param>
        /// <param name="lookupTransformSettings">
        /// The lookups.
        /// </param>
        /// <param name="unmapTransformSettings">
        /// The unmapping.
        /// </param>
        /// <param name="filterSettings">
        /// The filter.
        /// </param>
        /// <param name="inputSchema">
        /// The input schema.
        /// </param>
        /// <param name="dataInfo">
        /// The data info.
        /// </param>
        /// <param name="columnNotes">
        /// The columnNotes.
        /// </param>
        public InitialPassThroughStepState(
            Guid id,
            string name,
            CalculationTransformSettings calculationTransformSettings,
            LookupTransformSettings lookupTransformSettings,
            UnmapTransformSettings unmapTransformSettings,
            FilterSettings filterSettings,
            IMutablePipelineTableSchema inputSchema,
            IStepDataInfo dataInfo,
            IColumnNotes columnNotes)
            : base(
                  id,
                  name,
                  calculationTransformSettings,
                  lookupTransformSettings,
                  unmapTransformSettings,
                  filterSettings,
                  inputSchema,
                  dataInfo,
                  columnNotes)
        {
        }
    }
}
