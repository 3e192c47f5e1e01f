/*
 * Removes one parameter, chosen by ParameterId, from the injected parameter collection, and does
 * it inside a validation run. Execute hands DeleteParameter to the validation runner, and the
 * runner calls it. The deletion itself is delegated to the updater, which receives both the
 * collection and the id.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Updaters;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class DeleteParameterCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IDeleteParameterUpdater deleteParameterUpdater;
        /// <summary>
        /// The collection the updater deletes from. It is passed through unchanged on every call.
        /// </summary>
        private readonly IMutableParameterProvider hasParameters;

        public DeleteParameterCommand(
            IValidationRunner validationRunner,
            IDeleteParameterUpdater deleteParameterUpdater,
            IMutableParameterProvider hasParameters)
        {
            this.validationRunner = validationRunner;
            this.deleteParameterUpdater = deleteParameterUpdater;
            this.hasParameters = hasParameters;
        }

        /// <summary>
        /// Set by the caller before Execute. It is read only when DeleteParameter actually runs.
        /// </summary>
        public Guid ParameterId { get; set; }

        public void Execute()
        {
            // The method group is passed rather than called here, so the runner decides when the
            // deletion happens and validates it.
            validationRunner.RunAndValidate(DeleteParameter);
        }

        private void DeleteParameter()
        {
            deleteParameterUpdater.Delete(hasParameters, ParameterId);
        }

        public void Revert()
        {
        }
    }
}
