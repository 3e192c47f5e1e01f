/*
 * Holds a fixed HTML string with its style sheets, and reads a null string as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public class HtmlFragment : IHtmlFragment
    {
        private readonly string _content;

        public HtmlFragment(IEnumerable<IStyleSheet> styleSheets, string content)
        {
            _content = content;
            StyleSheets = styleSheets;
        }

        /// <summary>
        /// Passes null content, so Contents of such an instance is the empty string.
        /// </summary>
        protected HtmlFragment()
            : this(Array.Empty<IStyleSheet>(), null)
        {
        }

        public HtmlFragment(string content)
            : this(Array.Empty<IStyleSheet>(), content)
        {
        }

        public string Contents => _content ?? string.Empty;

        public IEnumerable<IStyleSheet> StyleSheets { get; }

        /// <summary>
        /// Equal to any IHtmlFragment, of any class, with the same contents and the same style
        /// sheets in the same order. The hash uses contents only, which stays consistent because
        /// equal fragments share contents.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj.IfIs((IHtmlFragment f) => f.Contents.Equals(Contents) && f.StyleSheets.SequenceEqual(StyleSheets));
        }

        public override int GetHashCode()
        {
            return Contents.GetHashCode();
        }
    }
}
