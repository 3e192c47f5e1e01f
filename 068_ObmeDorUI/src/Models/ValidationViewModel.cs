/*
 * Sorts validation results into error, warning and info lists, each built and materialized once
 * when the view model is constructed.
 */
namespace ObmeDor.UI.Models;

using System.Collections.Generic;
using System.Linq;
using Core.DomainModel.Validation;
using ObmeDor.UI.Helper;

public class ValidationViewModel
{
    /// <summary>
    /// Filters the input once for each severity and keeps the input order within each list. For
    /// example, results of Error, Info and Error give two errors, no warnings and one info. A
    /// result with any other severity appears in no list.
    /// </summary>
    public ValidationViewModel(IReadOnlyList<IValidationResult> results)
        : this(
            results.Where(r => r.Severity == Severity.Error).Select(ResultViewModel).ToList(),
            results.Where(r => r.Severity == Severity.Warning).Select(ResultViewModel).ToList(),
            results.Where(r => r.Severity == Severity.Info).Select(ResultViewModel).ToList())
    {
    }

    private ValidationViewModel(
        IReadOnlyList<ValidationResultViewModel> errors,
        IReadOnlyList<ValidationResultViewModel> warnings,
        IReadOnlyList<ValidationResultViewModel> info)
    {
        Errors = errors;
        Warnings = warnings;
        Info = info;
    }

    public IReadOnlyList<ValidationResultViewModel> Errors { get; set; }

    public IReadOnlyList<ValidationResultViewModel> Warnings { get; set; }

    public IReadOnlyList<ValidationResultViewModel> Info { get; set; }

    private static ValidationResultViewModel ResultViewModel(IValidationResult rule) => new(rule);
}
