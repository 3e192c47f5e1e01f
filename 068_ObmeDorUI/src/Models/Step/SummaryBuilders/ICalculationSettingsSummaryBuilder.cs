/*
 * Two contracts that turn calculation settings into sequences of summary nodes: one takes a whole
 * settings object, the other a single template setting read together with its metadata.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface ICalculationSettingsSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(ICalculationSettings columnSettings);
}

public interface ICalculationTemplateSettingSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(ICalculationTemplateSetting setting, ICalculationTemplateSettingMetadata metadata);
}
