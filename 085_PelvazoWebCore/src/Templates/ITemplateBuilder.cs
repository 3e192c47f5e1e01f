/*
 * Declares a builder that produces one template.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Templates
{
    [RegisterAllImplementations]
    public interface ITemplateBuilder
    {
        ITemplate Build();
    }
}
