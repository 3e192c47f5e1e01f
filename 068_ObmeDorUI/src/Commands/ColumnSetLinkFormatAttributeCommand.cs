/*
 * Binds one link template token of a column to another schema column that supplies its format.
 * Execute runs in the validation runner. It looks up the edited column's attribute analytics and
 * the format column by raw id, and sets the link format only when the format column exists.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnSetLinkFormatAttributeCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IPipeline _pipeline;

    public ColumnSetLinkFormatAttributeCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public required string ColumnId { get; set; }

    public required string TokenName { get; set; }

    public required string FormatColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
                           {
                               var attributeAnalytics =
                                   _pipeline.Analytics[new ColumnId(ColumnId)].AttributeAnalytics;
                               // The match is on the id's string value, so an unknown
                               // FormatColumnId yields null rather than an exception.
                               var formatColumn = _pipeline.Schema.Columns
                                                      .FirstOrDefault(c => c.Id.Value == FormatColumnId);

                               // When no schema column matches, the command changes nothing and
                               // raises no error of its own.
                               if (formatColumn is not null)
                               {
                                   // The found column is wrapped in a new LocalColumnReference and
                                   // stored under TokenName on this column's analytics.
                                   attributeAnalytics.SetLinkFormat(TokenName,
                                       new LocalColumnReference(formatColumn));
                               }
                           });
    }

    public void Revert() { }
}
