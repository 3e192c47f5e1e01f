/*
 * Sets or clears the parameter that serves as a column's link template, and keeps the column's
 * link format attributes in line with it. Execute runs inside the validation runner. An empty name
 * clears the template. Otherwise the name is stored, the pipeline parameter with that name is
 * looked up, and the format attributes are filtered to the tokens found in that parameter's value.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnSetLinkTemplateCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IPipeline _pipeline;
    /// <summary>
    /// Supplies the pipeline's parameters, whose values hold the actual template text.
    /// </summary>
    readonly IPipelineParametersProvider _parametersProvider;

    public ColumnSetLinkTemplateCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline,
        IPipelineParametersProvider parametersProvider)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
        _parametersProvider = parametersProvider;
    }

    public required string ColumnId { get; set; }
    public required string LinkTemplate { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
                           {
                               var attributeAnalytics = _pipeline.Analytics[new ColumnId(ColumnId)].AttributeAnalytics;

                               // Null or empty clears the template. The format attributes are left
                               // untouched in this branch.
                               if (LinkTemplate.IsNullOrEmpty())
                               {
                                   attributeAnalytics.LinkTemplate = null;
                               }
                               else
                               {
                                   // The template is stored as a parameter name, not as template
                                   // text; the text is resolved from the matching parameter below.
                                   attributeAnalytics.LinkTemplate = new ParameterName(LinkTemplate);

                                   // This compares against the ParameterName just stored. Static
                                   // Equals is used so a null Name on a parameter does not throw.
                                   var parameter =
                                       _parametersProvider.ParametersFor(_pipeline).FirstOrDefault(p =>
                                           Equals(p.Name, attributeAnalytics.LinkTemplate));

                                   // A missing parameter, or one without a value, offers no
                                   // tokens, so every format attribute is cleared.
                                   if (parameter is null || parameter.Value is null)
                                   {
                                       attributeAnalytics.SetLinkFormatAttributes(
                                           []);
                                   }
                                   else
                                   {
                                       // Tokens come from the parameter's value. For example, a
                                       // value using tokens x and y keeps attributes keyed x or y
                                       // and drops the rest.
                                       var validTokens = NamedLinkTemplateConverter.ExtractTokens(parameter.Value);
                                       var tokenAttributes = attributeAnalytics.LinkFormatAttributes
                                                                               .Where(a => validTokens.Contains(a.Key))
                                                                               .Select(a => (a.Key, a.Value));

                                       attributeAnalytics.SetLinkFormatAttributes(tokenAttributes);
                                   }
                               }
                           });
    }

    public void Revert() { }
}
