/*
 * Reports an error when the attribute column is declared a property of another attribute whose
 * display type is MemberProperty or ParentChildHierarchy. Validate runs a chain of guards, each
 * returning null for no verdict: a Tabular model, dimension analytics off, attribute analytics
 * off, no PropertyOf, or a PropertyOf that does not resolve against the injected pipeline schema.
 * It also returns null for a target with no analytics entry or with attribute analytics disabled.
 * Only when every guard passes does it compare the target's display type.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using DomainModel.Pipelines;
    using DomainModel.Pipelines.Results;
    using System;

    using GarmeFen.Core.Localization;
    using Pelvazo.Collections;
    using ObmeDor.Core.Analytics;

    internal class AttributePropertyOfAttributeDisplayTypeValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineTableSchema;

        public AttributePropertyOfAttributeDisplayTypeValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            this._pipelineTableSchema = schema;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributePropertyOfAttributeDisplayTypeInvalid;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        /// <summary>
        /// The arguments are the column's display name followed by the localized label of
        /// MemberProperty.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty
            .Add((string)this.ValidationContext.ColumnWithAnalytics.Name.Display)
            .Add(AttributeDisplayType.MemberProperty.GetLocalized());

        public bool? Validate()
        {
            var pipelineAnalytics = this.ValidationContext.Pipeline.Analytics;
            var attributeAnalytics = this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            if (this.ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
            {
                return (bool?)null;
            }
            if (!pipelineAnalytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.PropertyOf is null)
            {
                return (bool?)null;
            }

            if (attributeAnalytics.PropertyOf.Resolve(this._pipelineTableSchema) is null)
            {
                return (bool?)null;
            }

            // The target's analytics entry is found by the PropertyOf column id, not by the
            // resolved schema object.
            var directAttribute = pipelineAnalytics.ColumnAnalytics.Get(attributeAnalytics.PropertyOf.ColumnId);
            if (directAttribute is null || directAttribute.AttributeAnalytics.Enabled == false)
            {
                return (bool?)null;
            }

            // Example: a target whose display type is MemberProperty or ParentChildHierarchy gives
            // false, and any other display type gives true.
            return directAttribute.AttributeAnalytics.AttributeDisplayType != AttributeDisplayType.MemberProperty && directAttribute.AttributeAnalytics.AttributeDisplayType != AttributeDisplayType.ParentChildHierarchy;
        }
    }
}
