/*
 * Replaces the selected data source ids and the all-selected flag on the options of one process
 * configuration of the model, inside the validation runner. Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.DataSource.Schema;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class UpdateProcessConfigurationDataSourcesCommand(
    IValidationRunner validationRunner,
    IReadOnlyModel model) : ICommand
{
    private readonly IReadOnlyModel _model = model;
    private readonly IValidationRunner _validationRunner = validationRunner;

    public Guid ConfigurationId { get; set; }
    public List<DomainObjectId> DataSourceIds { get; set; } = null!;
    public bool AllDataSourcesSelected { get; set; }

    public void Execute() => _validationRunner.RunAndValidate(() =>
    {
        // Single throws when no configuration has ConfigurationId, or when more than one does. The
        // ! only silences the nullability warning.
        var options = _model.ProcessConfigurations
            .Single(s => s.Id == ConfigurationId)!.Options;
        options.SelectedDataSourceIds = DataSourceIds;
        options.AllDataSourcesSelected = AllDataSourcesSelected;
    });

    public void Revert() {}
}
