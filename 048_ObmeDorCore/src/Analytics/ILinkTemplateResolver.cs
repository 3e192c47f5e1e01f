/*
 * Turns an attribute's link settings into a string, using a parameter resolver.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.Analytics;

public interface ILinkTemplateResolver
{
  string Resolve(IAttributeAnalytics attributeAnalytics, IParameterResolver parameterResolver);
}
