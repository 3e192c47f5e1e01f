/*
 * Converts calculation template settings between the domain model and the serialization model, in
 * both directions. Each direction matches on five setting kinds (expression, parameter, column,
 * enum and array) and builds the matching type on the other side. Expression tokens go through the
 * injected pipeline-reference converter, and column values go through the column-reference
 * converter. Array settings hold groups of settings, so the private group helpers and the
 * per-setting methods call each other recursively for nested arrays.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered with Autofac as one shared instance exposed as
    /// ICalculationTemplateSettingConverter, so it should keep no per-call state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICalculationTemplateSettingConverter) })]
    public class CalculationTemplateSettingConverter(
        IPersistedPipelineReferenceConverter pipelineReferenceConverter,
        ILocalColumnReferenceConverter columnReferenceConverter)
        : ReferenceTypeConverter<ICalculationTemplateSetting, STemplateCalculationSetting>,
            ICalculationTemplateSettingConverter
    {
        private readonly IPersistedPipelineReferenceConverter pipelineReferenceConverter = pipelineReferenceConverter;
        private readonly ILocalColumnReferenceConverter columnReferenceConverter = columnReferenceConverter;

        // Copies the group Id and converts every setting in the group through the per-setting
        // conversion, which comes back into this helper for any array setting inside the group.
        // The ! only silences nullable warnings and adds no check.
        private STemplateCalculationSettingGroup ToSerializationModel(
            CalculationTemplateSettingGroup group)
        {
            return new STemplateCalculationSettingGroup
            {
                Id = group.Id,
                Settings = group.Settings.Select(domainModel => ToSerializationModel(domainModel))
                    .ToList()!
            };
        }

        // Mirror of the helper above: it rebuilds a domain group from its Id and its converted
        // settings, recursing through array settings in the same way.
        private CalculationTemplateSettingGroup ToDomainModel(
            STemplateCalculationSettingGroup group)
        {
            return new CalculationTemplateSettingGroup(
                group.Id,
                group.Settings.Select(serializationModel => ToDomainModel(serializationModel))
                    .ToList()!);
        }

        protected override STemplateCalculationSetting ToSerializationModelWhenNotNull(
            ICalculationTemplateSetting domainModel)
        {
            // Each lambda handles one setting kind, and the type argument gives every branch the
            // common base return type.
            return domainModel.Match<STemplateCalculationSetting>(
                expression => new SExpressionTemplateCalculationSetting
                {
                    Key = expression.Key,
                    Expression = expression.Expression,
                    Tokens = expression.Tokens.Select(d => pipelineReferenceConverter.ToSerializationModel(d)).ToList()
                },
                parameter => new SParameterTemplateCalculationSetting
                {
                    Key = parameter.Key,
                    Value = (string)(TypedString)parameter.Value.OrNull()
                },
                column => new SColumnTemplateCalculationSetting
                {
                    Key = column.Key,
                    Value = column.Value.Select(d => columnReferenceConverter.ToSerializationModel(d)).OrNull()
                },
                @enum => new SEnumTemplateCalculationSetting
                {
                    Key = @enum.Key,
                    Value = @enum.Value
                },
                array => new SArrayTemplateCalculationSetting
                {
                    Key = array.Key,
                    Groups = array.Groups.Select(this.ToSerializationModel).ToList()
                }
            );
        }

        protected override ICalculationTemplateSetting ToDomainModelWhenNotNull(
            STemplateCalculationSetting serializationModel)
        {
            // Reverses the mapping above. On this side a null parameter or column value is lifted
            // with Maybe into an absent value, so a setting written with no value reads back with
            // none.
            return serializationModel.Match<ICalculationTemplateSetting>(
                expression =>
                    new CalculationTemplateExpressionSetting(
                        expression.Key,
                        expression.Expression,
                        expression.Tokens.Select(t => pipelineReferenceConverter.ToDomainModel(t)).ToList()),
                parameter =>
                    new CalculationTemplateParameterSetting(
                        parameter.Key,
                        parameter.Value.Maybe().Select(v => new ParameterName(v))),
                column =>
                    new CalculationTemplateColumnSetting(
                        column.Key,
                        column.Value.Maybe().Select(c => columnReferenceConverter.ToDomainModel(c))),
                @enum =>
                    new CalculationTemplateEnumSetting(
                        @enum.Key,
                        @enum.Value),
                array =>
                    new CalculationTemplateArraySetting(
                        array.Key,
                        array.Groups.Select(ToDomainModel)!.ToList()));
        }
    }
}
