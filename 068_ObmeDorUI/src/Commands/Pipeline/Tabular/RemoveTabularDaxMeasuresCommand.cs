/*
 * Removes each listed DAX measure from the pipeline's tabular analytics. All removals run inside
 * one validation run.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICommon.Validation;
using System.Collections.Generic;
using System;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Tabular;

[UsedInTypeScript]
public class RemoveTabularDaxMeasuresCommand : ICommand
{
	private readonly IPipeline _pipeline;
	private readonly IValidationRunner _validation;

	public RemoveTabularDaxMeasuresCommand(IPipeline pipeline, IValidationRunner validation)
	{
		_pipeline = pipeline;
		_validation = validation;
	}

	public IEnumerable<Guid> measureIds { get; set; }

	public void Execute()
	{
		_validation.RunAndValidate(() =>
		{
			// Ids are removed in the order given, each wrapped as a DaxMeasureId before removal.
			measureIds.ForEach(id =>
			{
				_pipeline.Analytics.TabularAnalytics.Remove(new DaxMeasureId(id));
			});
		});
	}

	public void Revert()
	{
	}
}
