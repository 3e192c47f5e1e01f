/*
 * Builds cube identifiers for the attribute columns of a pipeline, and holds a rule that checks
 * the display type of the pipeline's key attribute. The provider returns nothing when dimension
 * analytics is off. Otherwise it builds the analytics-aware columns from the pipeline's schema,
 * keeps only those with attribute analytics enabled, and pairs each column's generated dimension
 * attribute name with its column id. The rule runs only for a full (non-lite) dimension, and only
 * on the configured primary key column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// Autofac registers one instance per lifetime scope, exposed only through the provider
    /// interface.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IPipelineAttributeIdentifiersProvider) })]
    public class PipelineAttributeIdentifiersProvider : IPipelineAttributeIdentifiersProvider
    {
        readonly ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        readonly ColumnWithAnalyticsBuilder _columnWithAnalyticsBuilder;

        public PipelineAttributeIdentifiersProvider(ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator, ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder)
        {
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;
        }

        public IEnumerable<PipelineCubeObjectIdentifier> GetAttributeIdentifiers(IPipeline pipeline)
        {
            // With the dimension disabled there are no attributes, so callers get an empty
            // sequence rather than null.
            if (!pipeline.Analytics.DimensionEnabled)
            {
                return Array.Empty<PipelineCubeObjectIdentifier>();
            }

            return AttributeIdentifiers(pipeline);
        }

        IEnumerable<PipelineCubeObjectIdentifier> AttributeIdentifiers(IPipeline pipeline)
        {
            // Build runs when this method is called, but the filter and the name generation are
            // deferred. Each enumeration of the result calls the generator again.
            return _columnWithAnalyticsBuilder.Build(pipeline, pipeline.Schema).Where(column => column.AttributeAnalytics.Enabled).Select(c =>
                new PipelineCubeObjectIdentifier(_cubeIdentifiersGenerator.GenerateDimensionAttributeName(c), c.Id));
        }
    }

    /// <summary>
    /// Fails when the key attribute of a full dimension is shown as anything other than Attribute
    /// or Drillthrough. It returns null whenever the rule does not apply.
    /// </summary>
    internal class KeyAttributeDisplayTypeValidationRule : IValidationRule
    {
        readonly IPipelineTableSchema _schema;

        public KeyAttributeDisplayTypeValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.InvalidKeyAttributeDisplayType;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var analytics = ValidationContext.Pipeline.Analytics;
            // Lite-mode dimensions are skipped here, as are pipelines with no dimension.
            if (!analytics.DimensionEnabled || analytics.DimensionAnalytics.LiteMode)
            {
                return null;
            }

            // Resolves the configured primary key column id against the schema given to this rule,
            // yielding null when no key column comes back.
            var keyColumn = ValidationContext.Pipeline.Analytics.PrimaryKeyColumnId.Safe(id => _schema[id]);

            // The rule is evaluated per column, so every column other than the key column gets
            // null.
            if (keyColumn == null || !ValidationContext.ColumnWithAnalytics.Id.Equals(keyColumn.Id))
            {
                return null;
            }

            if (!ValidationContext.ColumnWithAnalytics.AttributeAnalytics.Enabled)
            {
                return null;
            }

            return IsValidDisplayType(ValidationContext.ColumnWithAnalytics.AttributeAnalytics.AttributeDisplayType);
        }

        /// <summary>
        /// For example, Attribute or Drillthrough gives true, and every other display type gives
        /// false.
        /// </summary>
        static bool IsValidDisplayType(AttributeDisplayType displayType)
        {
            return displayType switch
            {
                AttributeDisplayType.Attribute => true,
                AttributeDisplayType.Drillthrough => true,
                _ => false,
            };
        }
    }
}
