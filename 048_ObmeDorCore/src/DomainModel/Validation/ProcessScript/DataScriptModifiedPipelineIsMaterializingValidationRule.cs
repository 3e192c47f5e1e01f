/*
 * Errors when a pipeline that a data script modifies is not materialized as a table. Validate maps
 * the pipeline's derived materialization mode to pass or fail. The message names the script and
 * the pipeline's display name in the default culture.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    // ReSharper disable once UnusedType.Global
    public class DataScriptModifiedPipelineIsMaterializingValidationRule : IValidationRule
    {
        private readonly IPipeline _modifiedPipelineDependency;

        public DataScriptModifiedPipelineIsMaterializingValidationRule(IValidationContext validationContext, IPipeline modifiedPipelineDependency)
        {
            _modifiedPipelineDependency = modifiedPipelineDependency;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ModifiedPipelineIsNotMaterialized;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
            // The default-culture value is used, so the text does not depend on the current
            // culture.
            get { return new StringFormatArguments(ValidationContext.ProcessScript.Name).Add(_modifiedPipelineDependency.Name.Display.DefaultCultureValue); }
        }

        public bool? Validate()
        {
            // Only Table passes, while View and TrackChanges fail. Any mode not listed throws
            // ArgumentOutOfRangeException, so a new mode needs its own case here.
            switch (_modifiedPipelineDependency.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table: 
                    return true;
                case WarehouseMaterializationMode.View: 
                    return false;
                case WarehouseMaterializationMode.TrackChanges: 
                    return false;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(_modifiedPipelineDependency.GetDerivedMaterializationMode));
            }
        }
    }
}
