namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    using System;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

    /// <summary>
    /// The initial mapping step state record.
    /// </summary>
    public record InitialMappingStepState
        : MappingStepStateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitialMappingStepState"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="inputSchema">
        /// The input schema.
        /// </param>
        public InitialMappingStepState(string name, IPipelineTableSchema inputSchema)
            : base(Guid.NewGuid(), name, inputSchema)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InitialMappingStepState"/> class.
        /// </summary>
        /// <param name="id">
        /// The step id.
        /// </param>
        /// <param name="name">
        /// The step name.
        /// </param>
        /// <param name="columnMappingTransformSettings">
        /// The mappings.
        /// </param>
        /// <param name="calculationTransformSettings">
        /// The calculations.
        /// </param>
        /// <param name="lookupTransformSettings">
        /// The lookups.
        /// </param>
        /// <param name="unmapTransformSettings">
        /// The unmappings.
        /// </param>
        /// <param name="filterSettings">
        /// The filters.
        /// </param>
        /// <param name="inputSchema">
        /// The input schema.
        /// </param>
        /// <param name="dataInfo">
        /// The data info.
        /// </param>
        /// <param name="columnNotes">
        /// The column notes.
        /// </param>
        public InitialMappingStepState(
            Guid id,
            string name,
            ColumnMappingTransformSettings columnMappingTransformSettings,
            CalculationTransformSettings calculationTransformSettings,
            LookupTransformSettings lookupTransformSettings,
            UnmapTransformSettings unmapTransformSettings,
            FilterSettings filterSettings,
            IMutablePipelineTableSchema inputSchema,
            IStepDataInfo dataInfo,
            IColumnNotes columnNotes)
            : base(id, name, columnMappingTransformSettings, calculationTransformSettings, lookupTransformSettings, unmapTransformSettings, filterSettings, inputSchema, dataInfo, columnNotes)
        {
        }
    }
}
