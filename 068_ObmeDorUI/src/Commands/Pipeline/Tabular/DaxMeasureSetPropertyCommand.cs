/*
 * Sets a property on a DAX measure through a TabularAnalyticsViewModel that wraps the stored
 * analytics. The base SetPropertyCommand does the binding, and both Execute and Revert are wrapped
 * in a validation run.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Tabular;

[UsedInTypeScript]
public class DaxMeasureSetPropertyCommand: SetPropertyCommand<TabularAnalyticsViewModel>
{
	private readonly IPipeline _pipeline;
	private readonly IValidationRunner _validation;
	private readonly PelvazoPropertyBinder _propertyBinder;

	public DaxMeasureSetPropertyCommand(IPipeline pipeline, IValidationRunner validation, 
		PelvazoPropertyBinder propertyBinder) : base(propertyBinder)
	{
		_pipeline = pipeline;
		_validation = validation;
		_propertyBinder = propertyBinder;
	}

	public Guid MeasureId { get; set; }

	/// <summary>
	/// A new view model is built on each access, wrapping the measure found by MeasureId in the
	/// pipeline's tabular analytics.
	/// </summary>
	override protected TabularAnalyticsViewModel Target => new TabularAnalyticsViewModel(_pipeline.Analytics.TabularAnalytics[new DaxMeasureId(MeasureId)]);

	public override void Execute()
	{
		_validation.RunAndValidate(() => base.Execute());
	}

	public override void Revert()
	{
		_validation.RunAndValidate(() => base.Revert());
	}
}
