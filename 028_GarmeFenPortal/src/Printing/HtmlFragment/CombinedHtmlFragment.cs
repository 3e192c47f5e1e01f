/*
 * Merges several HTML fragments into one: contents are joined in the given order with no
 * separator, and style sheets are concatenated, both recomputed on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public class CombinedHtmlFragment : IHtmlFragment
    {
        private readonly List<IHtmlFragment> _fragments;

        public CombinedHtmlFragment(IEnumerable<IHtmlFragment> fragments)
        {
            // Copies the references into a new list, so later changes to the passed sequence don't
            // affect this fragment.
            _fragments = new List<IHtmlFragment>(fragments);
        }

        public string Contents => _fragments.Select(f => f.Contents).Join(string.Empty);

        public IEnumerable<IStyleSheet> StyleSheets => _fragments.SelectMany(f => f.StyleSheets);
    }
}
