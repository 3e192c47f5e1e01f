/*
 * Base for step converters that share the four transform-setting converters and one rule for
 * storing calculation and lookup settings. Those two settings travel as a list of operation
 * groups, with the calculation group at index 0 and the lookup group at index 1.
 * CreateOperationGroups builds that list and the two getters read it back by position.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

namespace ObmeDor.Serialization.Converters
{
    public abstract class StepConverterBase<TDomainModel, TSerializationModel> : ReferenceTypeConverter<TDomainModel, TSerializationModel>
        where TDomainModel : class
        where TSerializationModel : class
    {
        /// <summary>
        /// Protected so derived converters such as SqlStepConverter can map these settings
        /// themselves; they are set once in the constructor.
        /// </summary>
        protected readonly ICalculationTransformSettingsConverter CalculationTransformSettingsConverter;
        protected readonly ILookupTransformSettingsConverter LookupTransformSettingsConverter;
        protected readonly IUnmapTransformSettingsConverter UnmapTransformSettingsConverter;
        protected readonly IFilterSettingsConverter FilterSettingsConverter;

        protected StepConverterBase(ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
                                    ILookupTransformSettingsConverter lookupTransformSettingsConverter,
                                    IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
                                    IFilterSettingsConverter filterSettingsConverter)
        {
            CalculationTransformSettingsConverter = calculationTransformSettingsConverter;
            LookupTransformSettingsConverter = lookupTransformSettingsConverter;
            UnmapTransformSettingsConverter = unmapTransformSettingsConverter;
            FilterSettingsConverter = filterSettingsConverter;
        }

        protected List<SStepOperationGroup> CreateOperationGroups(IStepState domainModel)
        {
            // The initial capacity of 2 matches the two groups added. Swapping these two lines
            // would swap the meaning of the indices read by the getters below.
            return new List<SStepOperationGroup>(2)
            {
                CalculationTransformSettingsConverter.ToSerializationModel(domainModel.CalculationTransformSettings),
                LookupTransformSettingsConverter.ToSerializationModel(domainModel.LookupTransformSettings)
            };
        }

        protected SStepOperationGroup GetCalculationOperationGroup(SStep serializationModel)
        {
            // No check is made on the list's length or contents; whatever element sits first is
            // treated as the calculation group.
            return serializationModel.StepOperationGroups[0];
        }

        protected SStepOperationGroup GetLookupOperationGroup(SStep serializationModel)
        {
            return serializationModel.StepOperationGroups[1];
        }
    }
}
