using System;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Fails when the attribute an attribute is ordered by is not a property of it (its PropertyOf
    /// does not point back at this column): a cube orders only by a related attribute. Tabular
    /// models have no attribute relationships and are skipped, as by the PropertyOf rules.
    /// </summary>
    internal class AttributeOrderByAttributeIsPropertyValidationRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        private readonly IColumnWithAnalytics _column;
        private readonly IPipelineTableSchema _schema;

        public AttributeOrderByAttributeIsPropertyValidationRule(IValidationContext validationContext, IPipeline pipeline,
            IColumnWithAnalytics column, IPipelineTableSchema schema)
        {
            _pipeline = pipeline;
            _column = column;
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeOrderByAttributeNotProperty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty
            .Add((string)_column.Name.Display)
            .Add((string)_column.AttributeAnalytics.OrderByAttribute.Name);

        public bool? Validate()
        {
            if (ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
                return null;

            var pipelineAnalytics = _pipeline.Analytics;
            var attributeAnalytics = _column.AttributeAnalytics;
            if (!pipelineAnalytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.OrderByAttribute is null)
                return null;

            // Ordering by itself needs no relationship.
            if (attributeAnalytics.OrderByAttribute.ColumnId == _column.Id)
                return null;

            if (attributeAnalytics.OrderByAttribute.Resolve(_schema) is null)
                return null;

            var orderByAttribute = pipelineAnalytics.ColumnAnalytics.Get(attributeAnalytics.OrderByAttribute.ColumnId);
            if (orderByAttribute is null || !orderByAttribute.AttributeAnalytics.Enabled)
                return null;

            return orderByAttribute.AttributeAnalytics.PropertyOf?.ColumnId == _column.Id;
        }
    }
}
