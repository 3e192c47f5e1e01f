/*
 * Sets the expression of one calculation template setting, found by group id and key, and resolves
 * each of the client's token ids to a pipeline through the pipeline provider.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

namespace ObmeDor.UI.Commands.Pipeline.Calculation;

[UsedInTypeScript]
public class CalculationTemplateSetExpressionSettingCommand : CalculationTemplateSetSettingCommand
{
	private readonly IPipelineProvider _pipelineProvider;

	public CalculationTemplateSetExpressionSettingCommand(
		IValidationRunner validationRunner,
		IPipeline pipeline,
		IPipelineProvider pipelineProvider)
		: base(validationRunner, pipeline)
	{
		_pipelineProvider = pipelineProvider;
	}

	public ExpressionCalculationTemplateSettingViewModel Setting { get; set; }

	protected override void UpdateSetting()
	{
		// Each token id is wrapped as a DomainObjectId and looked up with FindPipelineById. The
		// resulting list keeps the tokens' order and is passed with the expression text.
		FindInGroup<IHydratedCalculationTemplateExpressionSetting>(Setting.GroupId, Setting.Key)
			.SetExpression(
				Setting.Expression,
				Setting.Tokens
					.Select(t => _pipelineProvider.FindPipelineById(new DomainObjectId(t.Id)))
					.ToList());
	}
}
