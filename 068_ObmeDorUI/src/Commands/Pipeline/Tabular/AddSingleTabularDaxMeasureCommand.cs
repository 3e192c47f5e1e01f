/*
 * Adds one new DAX measure entry to the pipeline's tabular analytics under a client-supplied id.
 * It starts with an empty display name, two empty strings and a true flag, inside a validation
 * run.
 */
using System;
using ObmeDor.UICommon.Validation;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Tabular;

[UsedInTypeScript]
public class AddSingleTabularDaxMeasureCommand : ICommand
{
	private readonly IPipeline _pipeline;
	private readonly IValidationRunner _validation;

	public AddSingleTabularDaxMeasureCommand(IPipeline pipeline, IValidationRunner validation)
	{
		_pipeline = pipeline;
		_validation = validation;
	}

	public Guid MeasureId { get; set; }

	public void Execute()
	{
		_validation.RunAndValidate(() =>
		{
			// The same id is used both as the collection key and inside the analytics object.
			DaxMeasureId id = new DaxMeasureId(MeasureId);
			_pipeline.Analytics.TabularAnalytics.Add(id, new TabularDaxMeasureAnalytics(id, new DisplayName(string.Empty), string.Empty, string.Empty, true));
		});
	}

	public void Revert()
	{
	}
}
