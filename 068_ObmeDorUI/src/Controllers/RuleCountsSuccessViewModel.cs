/*
 * Successful rule-count result holding counts per Guid key, always flagged valid.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers;

[UsedInTypeScript]
public record RuleCountsSuccessViewModel(IDictionary<Guid, long> Result) : IRuleCountsViewModel
{
    [CustomTypeScriptType("true")]
    public bool IsValid => true;
}
