/*
 * Validation rule that reports a warning when the Tableau connection test returns false. Validate
 * runs the tester's asynchronous Test and blocks until it finishes.
 */
using System;
using System.Threading;
using ObmeDor.Core.Tableau;

namespace ObmeDor.Core.DomainModel.Validation.Model;

internal class TableauCanConnectValidationRule : IValidationRule
{
    private readonly ITableauConnectionTester connectionTester;

    public TableauCanConnectValidationRule(IValidationContext validationContext, ITableauConnectionTester connectionTester)
    {
        this.connectionTester = connectionTester;
        ValidationContext = validationContext;
    }

    public IValidationContext ValidationContext { get; }

    /// <summary>
    /// Blocks on the task with no cancellation, so any exception from Test is rethrown here
    /// unwrapped. The result is never null.
    /// </summary>
    public bool? Validate()
    {
        return this.connectionTester.Test(CancellationToken.None).GetAwaiter().GetResult();
    }

    public Enum Code => ValidationCode.CanConnectToTableau;

    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();
}
