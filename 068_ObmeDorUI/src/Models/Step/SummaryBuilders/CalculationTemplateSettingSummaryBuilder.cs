/*
 * Renders one template setting, with its metadata, into summary nodes, recursing into array
 * settings. Build matches five setting kinds and formats each value. It then passes the value
 * through WrapWithLabelIfExists, which puts it under a labelled property when the metadata's label
 * key yields a label and otherwise returns the value nodes bare. For enum and array settings, the
 * metadata is cast to the matching metadata type.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational.Query;
using Pelvazo.Primitives;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [SingleInstance(As = new[] { typeof(ICalculationTemplateSettingSummaryBuilder) })]
    public partial class CalculationTemplateSettingSummaryBuilder : ICalculationTemplateSettingSummaryBuilder
    {
        private readonly ICalculationTemplateTextProvider _templateTextProvider;

        public CalculationTemplateSettingSummaryBuilder(ICalculationTemplateTextProvider templateTextProvider)
        {
            _templateTextProvider = templateTextProvider;
        }

        public IEnumerable<ISummaryNode> Build(ICalculationTemplateSetting setting, ICalculationTemplateSettingMetadata metadata)
        {
            return setting.Match(
                expression =>
                {
                    // References become $Name$ and fill the expression's numbered placeholders in
                    // order, so "{0}/{1}" with references X and Y shows "$X$/$Y$".
                    string[] tokens = Tokenize(expression.Tokens).ToArray();

                    return WrapWithLabelIfExists(metadata, new ISummaryNode[] { new StringNode(string.Format(expression.Expression, tokens)) });
                },
                parameter =>
                {
                    // An unset parameter shows as an empty value.
                    return WrapWithLabelIfExists(metadata, new ISummaryNode[] { new ValueNode(parameter.Value.Select(v => new ParameterToken(v, null).ToTemplateString()).Or(string.Empty)) });
                },
                column =>
                {
                    // A column with no value, or one with a null name, shows as empty text.
                    return WrapWithLabelIfExists(metadata, new ISummaryNode[] { column.Value.Select(v => new StringNode(v.Name ?? string.Empty)).Or(new StringNode(string.Empty)) });
                },
                @enum =>
                {
                    // The stored enum value is mapped to its metadata entry so that the localized
                    // label is shown instead of the raw value; First throws if the value is not
                    // among the metadata's values.
                    return WrapWithLabelIfExists(metadata, new ISummaryNode[] { new ValueNode(_templateTextProvider.Get(FindMetadataForValue(@enum.Value, (IEnumCalculationTemplateSettingMetadata)metadata).LabelKey)) });
                },
                array =>
                {
                    var arrayMetadata = (ArrayCalculationTemplateSettingMetadata)metadata;

                    // All groups are flattened, and each inner setting is summarized by a
                    // recursive Build call using the item metadata whose key matches it.
                    var values = array.Groups.SelectMany(g => g.Settings).SelectMany(innerSetting =>
                    {
                        var settingMetadata = GetMetadata(innerSetting, arrayMetadata);

                        return Build(innerSetting, settingMetadata);
                    });

                    // When the item settings are singular, the results are gathered into one
                    // ListNode; otherwise they are materialized and returned side by side.
                    var nodes = arrayMetadata.ItemSettings.IsSingular() 
                        ? new[] { new ListNode(values) } 
                        : values.ToArray();

                    return WrapWithLabelIfExists(metadata, nodes);
                }
            );
        }

        private IEnumerable<ISummaryNode> WrapWithLabelIfExists(ICalculationTemplateSettingMetadata metadata, params ISummaryNode[] valueNodes)
        {
            return GetLabel(metadata.LabelKey).Select(l => new ISummaryNode[] { new PropertyNode(l, valueNodes) }).Or(valueNodes);
        }

        private static EnumValueMetadata FindMetadataForValue(string value, IEnumCalculationTemplateSettingMetadata metadata)
        {
            return metadata.Values.First(v => v.Value == value); 
        }

        private static ICalculationTemplateSettingMetadata GetMetadata(ICalculationTemplateSetting setting, IArrayCalculationTemplateSettingMetadata metadata)
        {
            // First throws InvalidOperationException when no item metadata has the setting's key.
            return metadata.ItemSettings.First(m => m.Key == setting.Key);
        }

        private static IEnumerable<string> Tokenize(IEnumerable<Core.DomainModel.Pipelines.IPipelineReferenceState> references)
        {
            return references.Select(d => $"${d.Name}$");
        }
    }
}
