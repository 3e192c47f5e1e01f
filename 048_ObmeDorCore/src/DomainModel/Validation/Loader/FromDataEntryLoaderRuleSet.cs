/*
 * Builds the validation rules for a data entry loader lazily, as an iterator. A rule for
 * incompatible data comes first. Then each picklist-typed column adds a pair of rules, one
 * checking that the picklist kind is in sync and one checking that its reference exists; other
 * columns add nothing. The single reference factory is handed to every picklist rule.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using Pipelines.Loaders;
    using Relational;
    using Relational.Query;
    using Transform;

    public class FromDataEntryLoaderRuleSet : IFromDataEntryLoaderRuleSet
    {
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public FromDataEntryLoaderRuleSet(IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// As an iterator, nothing runs until the caller enumerates, and each enumeration builds
        /// new rule objects.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFromDataEntryLoader loader)
        {
            yield return new DataEntryIncompatibleDataValidationRule(validationContext, loader);

            foreach (var column in loader.Columns)
            {
                DataType dataType = column.DataType;
                // The pattern match takes PicklistDataType and any subtype; a loader with no
                // picklist columns yields only the first rule.
                if (dataType is PicklistDataType picklistDataType)
                {
                    yield return
                        new StepColumn.PicklistDataTypeKindIsInSyncValidationRule(
                            validationContext,
                            _pipelineReferenceFactory,
                            picklistDataType,
                            column.ColumnName);

                    yield return
                        new StepColumn.PicklistDataTypeReferenceExistsValidationRule(
                            validationContext,
                            _pipelineReferenceFactory,
                            picklistDataType,
                            column.ColumnName);
                }
            }
        }
    }
}
