/*
 * Sets the expression type of one clause, found by ClauseId, in three places: relationship
 * conditions, source loader filters and step filters. The abstract base holds ClauseId and
 * ExpressionType, sends Execute through the validation runner, and leaves
 * UpdateValueExpressionType to each subclass. Each subclass builds its own view model and indexes
 * it by ClauseId. Revert is defined only in the base and is not virtual, so it throws in every
 * variant.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Step.Filter;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public abstract class SetClauseExpressionTypeCommand : ICommand
{
	private readonly IValidationRunner _validationRunner;

	protected SetClauseExpressionTypeCommand(IValidationRunner validationRunner)
	{
		_validationRunner = validationRunner;
	}

	public Guid ClauseId { get; set; }
	public ClauseExpressionType ExpressionType { get; set; }

	/// <summary>
	/// Passes the abstract method as a method group, so each subclass's update runs inside the
	/// runner.
	/// </summary>
	public void Execute() =>
		_validationRunner.RunAndValidate(UpdateValueExpressionType);

	public void Revert() => throw new NotSupportedException();

	/// <summary>
	/// Implementations read ClauseId and ExpressionType from the base and write the type onto a
	/// single clause.
	/// </summary>
	protected abstract void UpdateValueExpressionType();
}

[UsedInTypeScript]
public class SetRelationshipClauseExpressionTypeCommand : SetClauseExpressionTypeCommand
{
	private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

	public SetRelationshipClauseExpressionTypeCommand(IValidationRunner validationRunner,
		RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory)
		: base(validationRunner)
	{
		_relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
	}

	public Guid RelationshipId { get; set; }
	public bool IsLocal { get; set; }

	protected override void UpdateValueExpressionType()
	{
		var clause = _relationshipConditionSettingsViewModelFactory.CreateFlexibleRelationshipConditionViewModel(RelationshipId)[ClauseId];
		// IsLocal picks the side: true writes LocalExpressionType and false writes
		// RemoteExpressionType. The condition view model is rebuilt from RelationshipId on every
		// call.
		if (IsLocal)
		{
			clause.LocalExpressionType = ExpressionType;
		}
		else
		{
			clause.RemoteExpressionType = ExpressionType;
		}
	}
}

[UsedInTypeScript]
public class SetSourceClauseExpressionTypeCommand : SetClauseExpressionTypeCommand
{
	private readonly Models.Loader.LoaderViewModelFactory _loaderViewModelFactory;
	private readonly IPipeline _pipeline;

	public SetSourceClauseExpressionTypeCommand(IValidationRunner validationRunner,
		Models.Loader.LoaderViewModelFactory loaderViewModelFactory,
		IPipeline pipeline)
		: base(validationRunner)
	{
		_loaderViewModelFactory = loaderViewModelFactory;
		_pipeline = pipeline;
	}

	protected override void UpdateValueExpressionType()
	{
		// Builds the loader view model from the injected pipeline, then its filter settings, and
		// sets the clause's type. This variant needs no id other than ClauseId.
		_loaderViewModelFactory.Build(_pipeline).CreateFilterSettings()[ClauseId].ExpressionType = ExpressionType;
	}
}

[UsedInTypeScript]
public class SetStepFilterClauseExpressionTypeCommand : SetClauseExpressionTypeCommand
{
	private readonly Models.Step.StepFilterViewModelFactory _stepFilterViewModelFactory;

	public SetStepFilterClauseExpressionTypeCommand(IValidationRunner validationRunner,
		Models.Step.StepFilterViewModelFactory stepFilterViewModelFactory)
		: base(validationRunner)
	{
		_stepFilterViewModelFactory = stepFilterViewModelFactory;
	}

	public Guid StepId { get; set; }

	protected override void UpdateValueExpressionType()
	{
		_stepFilterViewModelFactory.Build(StepId)[ClauseId].ExpressionType = ExpressionType;
	}
}
