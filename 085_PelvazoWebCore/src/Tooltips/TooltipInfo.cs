/*
 * Pairs a tooltip namespace with the provider of its text collection; both are set once in the
 * constructor and are read-only outside.
 */
using GarmeFen.Core;

namespace Pelvazo.Web.Core.Tooltips
{
    public class TooltipInfo
    {
        public TooltipInfo(string tooltipNamespace, ITextCollectionProvider textCollectionProvider)
        {
            Namespace = tooltipNamespace;
            TextCollectionProvider = textCollectionProvider;
        }

        public string Namespace { get; private set; }

        public ITextCollectionProvider TextCollectionProvider { get; private set; }
    }
}
