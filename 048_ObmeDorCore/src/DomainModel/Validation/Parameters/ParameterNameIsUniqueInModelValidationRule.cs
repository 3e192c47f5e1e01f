/*
 * Warning rule that searches the supplied model parameters, each paired with its source, for one
 * whose name matches the user parameter regardless of case. Validate stores the first match, and
 * MessageArguments reads that stored match, so the message only names the duplicate after Validate
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

internal class ParameterNameIsUniqueInModelValidationRule : IValidationRule
{
    private readonly IEnumerable<ParameterWithSource> _paramsWithSource;
    private record ParamInfo(string ParamName, string DataSource);

    private readonly UserParameter _userParameter;
    /// <summary>
    /// Null until Validate runs, and null again whenever Validate finds no match.
    /// </summary>
    private ParamInfo _duplicateParam;

    public ParameterNameIsUniqueInModelValidationRule(IValidationContext validationContext,
        IEnumerable<ParameterWithSource> paramsWithSource, UserParameter userParameter)
    {
        _paramsWithSource = paramsWithSource;
        _userParameter = userParameter;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ParameterNameIsNotUniqueInModel;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            // With no duplicate recorded there is nothing to name, so no arguments are given.
            if (_duplicateParam == default) return StringFormatArguments.None;
            IStringFormatArguments args = new StringFormatArguments(
                _duplicateParam.ParamName, _duplicateParam.DataSource);
            return args;
        }
    }

    public bool? Validate()
    {
        _duplicateParam = GetDuplicatedParameter();
        return _duplicateParam == default;
    }

    private ParamInfo GetDuplicatedParameter()
    {
        // Matching uses OrdinalIgnoreCase, so user parameter "Region" matches model parameter
        // "REGION" from source "Sales", giving ParamInfo("REGION", "Sales"); only the first match
        // is kept.
        ParamInfo parameter = _paramsWithSource
                .Where(p => p.Parameter.Name.Value.Equals(_userParameter.Name.Value, StringComparison.OrdinalIgnoreCase))
                .Select(p => new ParamInfo((string)p.Parameter.Name, p.Source))
                .FirstOrDefault
            ();
        return parameter;
    }
}
