/*
 * Dispatches on the three kinds of calculation settings and uses that dispatch to collect the
 * pipeline references a calculation depends on. PipelineReferences routes through Match. SQL
 * expressions report their stored dependencies and time-zone conversions report none. Templates
 * combine references built from their CTE query tokens with references found by walking their
 * settings recursively through GetPipelineReferences. FinalDataType resolves the type a
 * calculation produces.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Attributes;
    using ObmeDor.CalculationTemplates;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

    public static partial class CalculationSettingsExtensions
    {
        /// <summary>
        /// Picks one handler by the runtime type of state and returns its result; the type tests
        /// run top to bottom and the first match wins. A null state, or any implementation other
        /// than these three, throws ArgumentOutOfRangeException, so a new settings kind needs a
        /// case here and in Switch.
        /// </summary>
        public static T Match<T>(
            this ICalculationSettings state,
            [InstantHandleAttribute] Func<SqlExpressionCalculationSettings, T> sqlExpression,
            [InstantHandleAttribute] Func<TimeZoneConversionSettings, T> timeZoneConversion,
            [InstantHandleAttribute] Func<CalculationTemplateSettings, T> template)
        {
            switch (state)
            {
                case SqlExpressionCalculationSettings x:
                    return sqlExpression(x);
                case TimeZoneConversionSettings x:
                    return timeZoneConversion(x);
                case CalculationTemplateSettings x:
                    return template(x);
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        /// <summary>
        /// Same dispatch as Match, but for side effects, and it throws the same way.
        /// </summary>
        public static void Switch(
            this ICalculationSettings state,
            [InstantHandleAttribute] Action<SqlExpressionCalculationSettings> sqlExpression,
            [InstantHandleAttribute] Action<TimeZoneConversionSettings> timeZoneConversion,
            [InstantHandleAttribute] Action<CalculationTemplateSettings> template)
        {
            switch (state)
            {
                case SqlExpressionCalculationSettings x:
                    sqlExpression(x);
                    break;
                case TimeZoneConversionSettings x:
                    timeZoneConversion(x);
                    break;
                case CalculationTemplateSettings x:
                    template(x);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        public static IEnumerable<IPipelineReferenceState> PipelineReferences(
            this ICalculationSettings state,
            ICalculationTemplates calculationTemplates)
        {
            // In the template branch, GetMetadata is called as soon as Match runs, while token
            // expansion and the settings walk are deferred until the result is enumerated; CTE
            // references come before setting references.
            return state.Match(
                sqlExpression: sqlExpression => sqlExpression.Dependencies,
                timeZoneConversion: _ => Array.Empty<IPipelineReferenceState>(),
                template: template =>
                    template.CteQueryReferences(calculationTemplates)
                    .Concat(template.Settings.SelectMany(GetPipelineReferences)));
        }

        public static IEnumerable<IPipelineReferenceState> CteQueryReferences(
            this CalculationTemplateSettings template,
            ICalculationTemplates calculationTemplates)
        {
            // A template id with no metadata makes the null-conditional chain yield null, so the
            // result is an empty sequence; otherwise each token of each CTE query becomes one
            // reference, so a query with three tokens yields three.
            return calculationTemplates.GetMetadata(template.TemplateId)?.CteQuery
                .SelectMany(q => q.Tokens.Select(t => new DegeneratePipelineReferenceState(t)))
                ?? Array.Empty<DegeneratePipelineReferenceState>();
        }

        private partial class DegeneratePipelineReferenceState : IPipelineReferenceState
        {
            public DomainObjectId Id { get; set; }

            GarmeFen.Core.Localization.LocalizableString GarmeFen.Core.Resources.IResourcePointer.Name =>
                new GarmeFen.Core.Localization.LocalizableString(Name);

            Guid GarmeFen.Core.Resources.IResourcePointer.Id => ResourceId;

            public Guid ResourceId { get; set; }

            public string Name { get; set; }

            public void RedirectToPersistedResource(Guid persistedResourceId)
            {
            }

            public void RedirectToResource(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
            {
            }
        }

        private static IEnumerable<IPipelineReferenceState> GetPipelineReferences(
            ICalculationTemplateSetting state)
        {
            // Only expression settings yield tokens; an array flattens the settings of all its
            // groups and recurses on each, so arrays nested at any depth are searched.
            return state.Match(
                expression: expression => expression.Tokens,
                parameter: _ => Array.Empty<IPipelineReferenceState>(),
                column: _ => Array.Empty<IPipelineReferenceState>(),
                @enum: _ => Array.Empty<IPipelineReferenceState>(),
                array: array => array.Groups
                    .SelectMany(g => g.Settings)
                    .SelectMany(GetPipelineReferences));
        }

        public static ObmeDor.Core.Relational.DataType FinalDataType(this ICalculationSettings state)
        {
            // The override wins whenever it is set; a null override falls back to the detected
            // type.
            return state.DataTypeOverride ?? state.DetectedDataType;
        }
    }
}
