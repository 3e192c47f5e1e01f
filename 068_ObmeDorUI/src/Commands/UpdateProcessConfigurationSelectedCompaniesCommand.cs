/*
 * Replaces the selected companies and the all-companies flag on the options of one process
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
public class UpdateProcessConfigurationSelectedCompaniesCommand(
    IValidationRunner validationRunner,
    IReadOnlyModel model) : ICommand
{
    private readonly IReadOnlyModel _model = model;
    private readonly IValidationRunner _validationRunner = validationRunner;

    public Guid ConfigurationId { get; set; }
    /// <summary>
    /// Starts as null despite its type, so the client must supply it before Execute.
    /// </summary>
    public List<CompanyValue> SelectedCompanies { get; set; } = null!;
    public bool AllCompaniesSelected { get; set; }

    public void Execute() => _validationRunner.RunAndValidate(() =>
    {
        // Single throws unless exactly one configuration matches ConfigurationId. The ! only
        // silences the nullability warning.
        var options = _model.ProcessConfigurations.Single(s => s.Id == ConfigurationId)!.Options;
        options.SelectedCompanies = SelectedCompanies;
        options.AllCompaniesSelected = AllCompaniesSelected;
    });

    public void Revert() {}
}
