/*
 * Sets the DataType of one parameter view model, which ParameterViewModelFinder finds by
 * ParameterId, inside the validation runner's delegate.
 */
using System;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	public class ParameterSetDataTypeCommand : ICommand
	{
		private readonly IValidationRunner _validationRunner;
		private readonly ParameterViewModelFinder _parameterViewModelFinder;

		public ParameterSetDataTypeCommand(IValidationRunner validationRunner, ParameterViewModelFinder parameterViewModelFinder)
		{
			_validationRunner = validationRunner;
			_parameterViewModelFinder = parameterViewModelFinder;
		}

		public Guid ParameterId { get; set; }
		public DataType DataType { get; set; }

		/// <summary>
		/// The finder is queried on every Execute, and the value is assigned straight to the found
		/// view model's property.
		/// </summary>
		public void Execute() => _validationRunner.RunAndValidate(() =>
			_parameterViewModelFinder.FindParameterViewModel(ParameterId).DataType = DataType
		);

		/// <summary>
		/// Revert throws NotSupportedException, so callers cannot undo this command.
		/// </summary>
		public void Revert() => throw new NotSupportedException();
	}
}
