/*
 * Deletes one process configuration from the model by its id, with the call wrapped in the
 * validation runner. Revert makes no change.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	[UsedInTypeScript]
	public class DeleteProcessConfigurationCommand : ICommand
	{
		private readonly IModel _model;
		private readonly IValidationRunner _validationRunner;

		public DeleteProcessConfigurationCommand(IModel model, IValidationRunner validationRunner)
		{
			_model = model;
			_validationRunner = validationRunner;
		}

		/// <summary>
		/// Marked required, so callers must set it when they create the object.
		/// </summary>
		public required Guid ConfigurationId { get; set; }

		public void Execute() => _validationRunner.RunAndValidate(() => _model.DeleteProcessConfiguration(ConfigurationId));

		public void Revert()
		{
		}
	}
}
