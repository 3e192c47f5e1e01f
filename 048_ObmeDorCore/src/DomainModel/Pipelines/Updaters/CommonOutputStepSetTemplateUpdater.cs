/*
 * Points a common-output step at a template and maps its columns. The old settings are cleared,
 * the template reference is set and resolved, and each template column is mapped to the input
 * column whose database name equals the template column's default-culture name.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class CommonOutputStepSetTemplateUpdater : ICommonOutputStepSetTemplateUpdater
    {
        public void Update(ICommonOutputStep step, ICommonOutputStepTemplateReferenceState commonOutputStepTemplateReference)
        {
            Clear(step);
            step.CommonOutputTransformSettings.SetTemplate(commonOutputStepTemplateReference);
            var template = step.CommonOutputTransformSettings.ResolveTemplate();
            // If the template does not resolve, an exception is thrown, but the old settings are
            // already cleared and the new reference is already set.
            template.Do(t =>
                        {
                            // Template columns with no matching input column are dropped. For
                            // example, a template column named Total is mapped only if the input
                            // schema has a column whose database name is Total.
                            t.Columns.Select(c => FindMatchedColumn(step.InputSchema, c))
                             .Values()
                             .ForEach(c => step.CommonOutputTransformSettings.MapColumn(c.Id, c.Name.Database));
                        },
                        () => { throw new CommonPipelineDefinitionResourceNotFoundException(); });
        }

        public void Clear(ICommonOutputStep step)
        {
            step.CommonOutputTransformSettings.ClearSettings();
        }

        private static Maybe<IColumn> FindMatchedColumn(IPipelineTableSchema stepInputSchema,
                                                        CommonPipelineColumn outputColumn)
        {
            return stepInputSchema.Columns
                                  .FirstOrNone(c => c.Name.Database.Value == outputColumn.Name.DefaultCultureValue);
        }
    }
}
