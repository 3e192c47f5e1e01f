/*
 * Each implementation exposes a sequence of text collection providers.
 */
using GarmeFen.Core;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [RegisterAllImplementations]
    public interface IClientTextProvider
    {
        System.Collections.Generic.IEnumerable<ITextCollectionProvider> TextCollectionProviders { get; }
    }
}
