/*
 * Sets a column's custom link template and prunes its link format attributes to the tokens that
 * template uses. Execute runs inside the validation runner. It writes the template to the column's
 * attribute analytics, then keeps only the attributes whose key appears among the tokens extracted
 * from the new template.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnSetCustomLinkTemplateCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IPipeline _pipeline;

    public ColumnSetCustomLinkTemplateCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public required string ColumnId { get; set; }
    public required string CustomLinkTemplate { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
                           {
                               var attributeAnalytics = _pipeline.Analytics[new ColumnId(ColumnId)].AttributeAnalytics;
                               attributeAnalytics.CustomLinkTemplate = CustomLinkTemplate;

                               // Tokens come from the new template text itself. For example, with
                               // attributes for tokens a and b and a template using only a, just
                               // the a attribute is kept.
                               var validTokens = NamedLinkTemplateConverter.ExtractTokens(CustomLinkTemplate);
                               var tokenAttributes = attributeAnalytics.LinkFormatAttributes
                                                                       .Where(a => validTokens.Contains(a.Key))
                                                                       .Select(a => (a.Key, a.Value));

                               // Only the filtered pairs are passed on, so attributes for tokens
                               // the template no longer uses are not carried over.
                               attributeAnalytics.SetLinkFormatAttributes(tokenAttributes);
                           });
    }

    public void Revert() { }
}
