/*
 * Picks an attribute's link template. A non-null LinkTemplate parameter name takes precedence and
 * is resolved through the parameter resolver, giving its Value or null. Otherwise a non-empty
 * custom template is used, else null.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Text;

namespace ObmeDor.Core.Analytics;

[SingleInstance( As = [ typeof( ILinkTemplateResolver ) ] )]
public class LinkTemplateResolver : ILinkTemplateResolver
{
    public string Resolve( IAttributeAnalytics attributeAnalytics, IParameterResolver parameterResolver )
    {
        var parameterName = attributeAnalytics.LinkTemplate;

        if ( parameterName is not null )
        {
            var resolved = parameterResolver.Resolve( parameterName );

            return resolved.Select( t => t.Value ).OrNull();
        }

        return attributeAnalytics.CustomLinkTemplate.IsNotEmpty() ? attributeAnalytics.CustomLinkTemplate : null;
    }
}
