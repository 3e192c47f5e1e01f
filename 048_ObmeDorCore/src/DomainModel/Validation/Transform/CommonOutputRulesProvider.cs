/*
 * Produces validation rules for common-output transform settings. It yields one template-exists
 * rule per template entry, then a column-mapped rule for each output column the settings leave
 * unmapped against the pre-transform schema.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    [SingleInstance]
    internal class CommonOutputRulesProvider
    {
        public IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext, 
            IHydratedCommonOutputTransformSettings settings, 
            IPipelineTableSchema preTransformationSchema)
        {
            return settings.Template.Select(t => new CommonOutputTemplateExistsValidationRule(validationContext, t))
                .Concat(settings.UnmappedOutputColumns(preTransformationSchema).SelectMany(u => GetRules(validationContext, u)));
        }

        public IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext,
            UnmappedCommonOutputColumnSetting settings)
        {
            // The context is copied with the output column id, so each mapped-column result
            // identifies its column.
            validationContext = validationContext with {ColumnSettingsOutputColumnId = settings.OutputColumnId};
            yield return new CommonOutputColumnMappedValidationRule(validationContext, settings);
        }
    }
}
