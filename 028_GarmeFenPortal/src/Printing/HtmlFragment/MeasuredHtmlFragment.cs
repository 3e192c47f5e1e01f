/*
 * Wraps a scripted fragment and adds a height measured lazily at a fixed page width. Content,
 * style sheets, scripts and client object builders pass straight through. The first read of Height
 * calls the measurer and caches the result in _height, and later reads return the cached value.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public class MeasuredHtmlFragment : IMeasuredHtmlFragment
    {
        private readonly IScriptedHtmlFragment _fragment;
        private readonly IHtmlFragmentMeasurer _measurer;
        private readonly Pixels _pageWidth;
        private Pixels? _height;

        public MeasuredHtmlFragment(IScriptedHtmlFragment fragment, IHtmlFragmentMeasurer measurer, Pixels pageWidth)
        {
            _fragment = fragment;
            _measurer = measurer;
            _pageWidth = pageWidth;
        }

        public string Contents => _fragment.Contents;

        public IEnumerable<IStyleSheet> StyleSheets => _fragment.StyleSheets;

        public PrintScriptBundles Scripts => _fragment.Scripts;

        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders => _fragment.ClientObjectBuilders;

        public Pixels Height
        {
            get
            {
                if (!_height.HasValue)
                {
                    _height = MeasureHeight();
                }

                return _height.Value;
            }
        }

        /// <summary>
        /// The measurer receives a new ScriptedHtmlFragment built from the wrapped fragment's
        /// parts, not the wrapped object itself.
        /// </summary>
        private Pixels MeasureHeight()
        {
            IScriptedHtmlFragment copy = new ScriptedHtmlFragment(_fragment.StyleSheets, _fragment.Scripts, _fragment.ClientObjectBuilders, _fragment.Contents);
            return _measurer.MeasureHeight(copy, _pageWidth);
        }

        /// <summary>
        /// Equality and hash defer to the wrapped fragment, so a wrapper compares like the fragment
        /// it wraps.
        /// </summary>
        public override bool Equals(object obj)
        {
            return _fragment.Equals(obj);
        }

        public override int GetHashCode()
        {
            return _fragment.GetHashCode();
        }
    }
}
