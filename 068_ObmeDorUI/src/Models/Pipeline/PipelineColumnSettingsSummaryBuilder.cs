using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    /// <summary>
    /// The settings nodes of one pipeline column (PipelineSchemaColumnSummaryBuilder puts them last): its lookup
    /// settings, then its calculation settings, each taken from the first step that defines them; none for a
    /// plain column.
    /// </summary>
    [SingleInstance]
    public class PipelineColumnSettingsSummaryBuilder
    {
        private readonly LookupSettingsSummaryBuilder lookupSettingsBuilder;
        private readonly ICalculationSettingsSummaryBuilder calculationSettingsBuilder;

        public PipelineColumnSettingsSummaryBuilder(LookupSettingsSummaryBuilder lookupSettingsBuilder,
            ICalculationSettingsSummaryBuilder calculationSettingsBuilder)
        {
            this.lookupSettingsBuilder = lookupSettingsBuilder;
            this.calculationSettingsBuilder = calculationSettingsBuilder;
        }

        public IEnumerable<ISummaryNode> Build(ColumnId columnId, PipelineSummaryContext context)
        {
            var lookupSettings = context.GetLookupSettings(columnId);
            if (lookupSettings != null)
            {
                foreach (var node in lookupSettingsBuilder.Build(lookupSettings, context))
                {
                    yield return node;
                }
            }

            var calculationSettings = context.GetCalculationSettings(columnId);
            if (calculationSettings != null)
            {
                foreach (var node in calculationSettingsBuilder.Build(calculationSettings))
                {
                    yield return node;
                }
            }
        }
    }
}
