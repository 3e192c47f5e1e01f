/*
 * Sets which data scripts a scheduled process configuration runs, inside a validation run. The
 * configuration is found by id in the model. Its options then receive the selected script ids and
 * the all-scripts flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class UpdateProcessConfigurationDataScriptsCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IReadOnlyModel model;

        public UpdateProcessConfigurationDataScriptsCommand(IValidationRunner validationRunner, IReadOnlyModel model)
        {
            this.validationRunner = validationRunner;
            this.model = model;
        }

        public Guid ConfigurationId { get; set; }
        public List<ProcessScriptId> DataScriptIds { get; set; }
        public bool AllDataScriptsSelected { get; set; }

        public void Execute()
        {
            validationRunner.RunAndValidate(() =>
            {
                // Single throws when no configuration has this id, or when several do.
                ScheduledProcessOptions schedule = model.ProcessConfigurations.Single(s => s.Id == ConfigurationId)
                    .Options;
                // Both values are written whatever the flag's value, so the stored ids stay as
                // sent even when all scripts are selected.
                schedule.SelectedDataScriptIds = DataScriptIds;
                schedule.AllDataScriptsSelected = AllDataScriptsSelected;
            });
        }

        public void Revert()
        {
        }
    }
}
