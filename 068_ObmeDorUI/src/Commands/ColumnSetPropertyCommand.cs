/*
 * Sets a property on one output column of a pipeline step. Both the apply and undo paths of the
 * base property-setting logic run inside the validation runner, and the column view model they act
 * on is rebuilt from StepId and ColumnId each time it is read.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnSetPropertyCommand : SetPropertyCommand<IOutColumnViewModel>
{
  private readonly IValidationRunner validationRunner;
  private readonly IOutColumnViewModelFactory outColumnViewModelFactory;

  public ColumnSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IValidationRunner validationRunner, IOutColumnViewModelFactory outColumnViewModelFactory)
    : base(propertyBinder)
  {
    this.validationRunner = validationRunner;
    this.outColumnViewModelFactory = outColumnViewModelFactory;
  }

  public Guid StepId { get; set; }

  public string ColumnId { get; set; } = null!;

  /// <summary>
  /// Built fresh on every read, so StepId and ColumnId must be set before Execute or Revert is
  /// called.
  /// </summary>
  protected override IOutColumnViewModel Target => outColumnViewModelFactory.CreateOutColumnModel(StepId, new(ColumnId));

  public override void Execute() => validationRunner.RunAndValidate(() => base.Execute());

  public override void Revert() => validationRunner.RunAndValidate(() => base.Revert());
}
