/*
 * Replaces the process script's statement with a new ProcessScriptSqlStatementState built from the
 * Expression text and the pipeline references, which arrive as view models. The reference factory
 * converts each view model to a reference state. The new statement is assigned to the mutable
 * script state inside the validation runner's delegate. Revert throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetProcessScriptExpressionCommand : ICommand
{
	private readonly IValidationRunner _validationRunner;
	private readonly IMutableProcessScriptState _processScript;
	private readonly IProcessScriptPipelineReferenceFactory _processScriptPipelineReferenceFactory;

	public SetProcessScriptExpressionCommand(IValidationRunner validationRunner, IMutableProcessScriptState processScript,
		IProcessScriptPipelineReferenceFactory processScriptPipelineReferenceFactory)
	{
		_validationRunner = validationRunner;
		_processScript = processScript;
		_processScriptPipelineReferenceFactory = processScriptPipelineReferenceFactory;
	}

	public string? Expression { get; set; }
	/// <summary>
	/// Initialised to null!, so it must be assigned before Execute. If it is still null, Select
	/// throws when TokensToPipelineReferences runs.
	/// </summary>
	public IEnumerable<ProcessScriptPipelineReferenceViewModel> PipelineReferences { get; set; } = null!;

	public void Execute() => _validationRunner.RunAndValidate(() =>
	{
		_processScript.Statement = new ProcessScriptSqlStatementState(Expression, TokensToPipelineReferences());
	});

	public void Revert() => throw new NotSupportedException();

	private IEnumerable<IProcessScriptPipelineReferenceState> TokensToPipelineReferences()
	{
		// Select is deferred: the factory runs only when the returned sequence is enumerated, not
		// when this method returns.
		return PipelineReferences.Select(_processScriptPipelineReferenceFactory.GetPipelineReferenceFromViewModel);
	}
}
