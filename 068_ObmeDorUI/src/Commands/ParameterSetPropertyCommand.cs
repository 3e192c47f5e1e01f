/*
 * Sets a property on a user parameter view model through the generic SetPropertyCommand base,
 * which receives the property binder. This subclass supplies the target by ParameterId and runs
 * both the base Execute and the base Revert through the validation runner.
 */
using ObmeDor.UI.Models.Parameters;
using System;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	public class ParameterSetPropertyCommand : SetPropertyCommand<UserParameterViewModel>
	{
		private readonly IValidationRunner _validationRunner;
		private readonly ParameterViewModelFinder _parameterViewModelFinder;

		public ParameterSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IValidationRunner validationRunner, ParameterViewModelFinder parameterViewModelFinder)
			: base(propertyBinder)
		{
			_validationRunner = validationRunner;
			_parameterViewModelFinder = parameterViewModelFinder;
		}

		public Guid ParameterId { get; set; }
		/// <summary>
		/// Each read of Target does a new lookup by ParameterId, so no view model instance is held
		/// between calls.
		/// </summary>
		protected override UserParameterViewModel Target => _parameterViewModelFinder.FindParameterViewModel(ParameterId);

		public override void Execute() => _validationRunner.RunAndValidate(base.Execute);
		/// <summary>
		/// Revert goes through the runner too, unlike ParameterSetDataTypeCommand, whose Revert
		/// throws.
		/// </summary>
		public override void Revert() => _validationRunner.RunAndValidate(base.Revert);
	}
}
