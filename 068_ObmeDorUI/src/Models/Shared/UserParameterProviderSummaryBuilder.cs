/*
 * Yields one parameters category holding a table with a name-value row per user parameter, sorted
 * by name; with no parameters it yields nothing.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// Handles summary for:
/// - any implementor of IUserParameterProvider.
/// </summary>
[SingleInstance(As = new[] { typeof(IUserParameterProviderSummaryBuilder) })]
public class UserParameterProviderSummaryBuilder : IUserParameterProviderSummaryBuilder
{
    public IEnumerable<ISummaryNode> Build(IUserParameterProvider item)
    {
        // Being an iterator, this check runs only when the result is enumerated.
        if (item.UserParameters.Any())
            yield return new CategoryNode(ParametersText.Parameters, 
                new TableNode(item.UserParameters.OrderBy(p => p.Name).Select(Parameter)));
    }

    private static PropertyRowNode Parameter(IParameter parameter) =>
        new(parameter.Name, new StringNode(parameter.Value));
}
