/*
 * A warning rule checking that one selected company is in the list of available companies. The
 * company is matched by value and reported by caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

internal class SelectedCompanyIsAvailableValidationRule : IValidationRule
{
    private readonly IOptionedString _company;
    private readonly Lazy<IReadOnlyList<Company>> _availableCompanies;

    public SelectedCompanyIsAvailableValidationRule(IValidationContext validationContext, IOptionedString company,
        Lazy<IReadOnlyList<Company>> availableCompanies)
    {
        _company = company;
        _availableCompanies = availableCompanies;
        ValidationContext = validationContext;
    }

    public Enum Code => DataSourceMetadataValidationCode.SelectedCompanyNotAvailable;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_company.Caption);

    public bool? Validate()
    {
        // The first rule to read the shared Lazy's Value triggers the company lookup, and later
        // rules reuse that list. An exception from the lookup surfaces from this call.
        return _availableCompanies.Value.Any(c => c.Value == _company.Value);
    }
}
