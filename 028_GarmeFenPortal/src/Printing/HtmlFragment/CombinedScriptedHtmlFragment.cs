/*
 * Collects scripted fragments in a mutable list and exposes them as a single fragment. Contents
 * are joined in order, style sheets and client object builders are concatenated, and script
 * bundles are OR-combined through Union. Every property is recomputed from the list on each read,
 * so fragments added later with Add appear in later results.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public class CombinedScriptedHtmlFragment : IScriptedHtmlFragment
    {
        private readonly List<IScriptedHtmlFragment> _fragments = new List<IScriptedHtmlFragment>();

        public CombinedScriptedHtmlFragment()
        {
        }

        /// <summary>
        /// Routes through the list constructor, which chains to the parameterless one before adding
        /// the fragments.
        /// </summary>
        public CombinedScriptedHtmlFragment(params IScriptedHtmlFragment[] fragments)
            : this(fragments.ToList())
        {
        }

        public CombinedScriptedHtmlFragment(IReadOnlyList<IScriptedHtmlFragment> fragments) : this()
        {
            _fragments.AddRange(fragments);
        }

        public IEnumerable<IScriptedHtmlFragment> Fragments => _fragments;

        public string Contents => Fragments.Select(f => f.Contents).Join(string.Empty);

        public IEnumerable<IStyleSheet> StyleSheets => Fragments.SelectMany(f => f.StyleSheets);

        public PrintScriptBundles Scripts => Fragments.Select(f => f.Scripts).Union();

        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders => Fragments.SelectMany(f => f.ClientObjectBuilders);

        public void Add(IScriptedHtmlFragment fragment)
        {
            _fragments.Add(fragment);
        }
    }
}
