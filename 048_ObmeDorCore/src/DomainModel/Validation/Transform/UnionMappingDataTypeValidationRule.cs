/*
 * Reports an error when the step's input column and the union pipeline's column in a both-side
 * union mapping have no common data type. The base class resolves the union pipeline and confirms
 * that both columns exist before it calls ValidateMapping. The column lookups here depend on that
 * order.
 */
using System;
using Pelvazo.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validation rule to check that all union mappings have matching data types.
    /// Union Mapping Mismatch DataTypes
    /// </summary>
    internal class UnionMappingDataTypeValidationRule : UnionMappingValidationRule
    {
        private readonly IBothSideUnionMapping _unionMapping;

        /// <summary>
        /// Initialises a new instance of the <see cref="UnionMappingDataTypeValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="settings">Step Settings</param>
        /// <param name="mapping">Union Mapping</param>
        public UnionMappingDataTypeValidationRule(IValidationContext validationContext, IHydratedUnionSettings settings, IBothSideUnionMapping mapping) : base(validationContext, settings, mapping)
        {
            _unionMapping = mapping;
        }

        /// <inheritdoc/>
        public override Enum Code
        {
            get { return ValidationCode.UnionMappingContainsUnmatchedDataTypes; }
        }

        /// <inheritdoc/>
        public override Severity Severity
        {
            get { return Severity.Error; }
        }

        /// <inheritdoc/>
        public override IStringFormatArguments MessageArguments
        {
            get
            {
                // This reads UnionPipeline, which the base class assigns only inside Validate, so
                // the message can be built only after Validate has run.
                return new StringFormatArguments(InColumn.Name.Display).Add(UnionColumn.Name.Display);
            }
        }

        /// <summary>
        /// The input and union columns are looked up again on every access instead of being cached.
        /// </summary>
        private Relational.IColumn InColumn
        {
            get { return _unionMapping.GetInputColumn(ValidationContext.Step.InputSchema); }
        }

        private Relational.IColumn UnionColumn
        {
            get { return _unionMapping.GetUnionColumn(UnionPipeline.Schema); }
        }

        /// <inheritdoc/>
        protected override bool? ValidateMapping()
        {
            try
            {
                // Only whether a common type exists matters here. The returned type is discarded,
                // and an exception means the types are incompatible.
                InColumn.DataType.GetCommonDataType(UnionColumn.DataType);
                return true;
            }
            catch (Exception e)
            {
                // Exceptions that the AlwaysThrow extension flags are rethrown, and any other
                // exception counts as a data type mismatch.
                if (e.AlwaysThrow())
                {
                    throw;
                }

                return false;
            }
        }
    }
}
