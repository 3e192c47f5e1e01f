/*
 * Holds the saved state of a common output step, whose own data is its output settings. The
 * restoring constructor passes newly constructed calculation, lookup, unmap and filter settings to
 * StepState. Only the input schema, data info, column notes and output settings are restored, and
 * the short constructor starts with new output settings.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public record CommonOutputStepState : StepState
    {
        public CommonOutputStepState(Guid id, string name, IPipelineTableSchema inputSchema) : base(id, name, inputSchema)
        {
            CommonOutputTransformSettings = new CommonOutputTransformSettingsState();
        }

        public CommonOutputStepState(Guid id, string name, IMutablePipelineTableSchema inputSchema, IStepDataInfo dataInfo, IColumnNotes columnNotes, CommonOutputTransformSettingsState commonOutputTransformSettings) :
            base(id, name, new CalculationTransformSettings(), new LookupTransformSettings(), new UnmapTransformSettings(), new FilterSettings(), inputSchema, dataInfo, columnNotes)
        {
            CommonOutputTransformSettings = commonOutputTransformSettings;
        }

        public CommonOutputTransformSettingsState CommonOutputTransformSettings { get; init; }
    }
}
