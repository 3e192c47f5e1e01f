using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    /// <summary>
    /// Only the date time and date arms of Match pass for the created-date staging column.
    /// </summary>
    internal class AutoSourceLoadCreatedDateColumnIsValidDataTypeValidationRule
          : IValidationRule
    {
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly AutoLoadSettings _settings;

        public AutoSourceLoadCreatedDateColumnIsValidDataTypeValidationRule(ValidationContext validationContext, IPipelineTableSchema stagingSchema, AutoLoadSettings settings)
        {
            _stagingSchema = stagingSchema;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public System.Enum Code
        {
            get { return DomainModel.Validation.ValidationCode.AutoSourceLoadCreatedDateColumnDataTypeInvalid; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return Severity.Error; }
        }

        public IStringFormatArguments MessageArguments
        {
            get { return new StringFormatArguments(_settings.CreatedDateColumnName ?? string.Empty); }
        }

        public bool? Validate()
        {
            //do nothing when the column is not found
            var column = StagingColumn();
            // A missing staging column gives null; the selection rule reports it instead.
            if (column is null)
                return null;

            //only allow date times
            return column.DataType.Match(
                    _ => false, //int is NOT fine; we do not support auto loading based on this data type
                    _ => false, //string is NOT fine
                    _ => true, //date times ARE fine
                    _ => false, //numeric types are NOT fine
                    _ => false, //binary types are NOT fine
                    _ => false, //boolean types are NOT fine
                    _ => true , //date types ARE fine
                    _ => false); //picklist types are NOT fine!
        }


        private IColumn StagingColumn()
        {
            // Returns null for an empty name, so no DatabaseName is built from it.
            return _settings.CreatedDateColumnName.IsNullOrEmpty() ? null : _stagingSchema.GetColumnByName(new DatabaseName(_settings.CreatedDateColumnName));
        }
    }
}
