/*
 * Holds an ordered list of style sheets and caches a hash of their CSS. CssHash recomputes only
 * when the XOR of the sheets' hash codes changes or the cache is empty. ClearHash forces the next
 * read to recompute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal
{
    [Serializable]
    public class StylesheetGroup
    {
        private readonly List<IStyleSheet> _styleSheets = new List<IStyleSheet>();

        public IList<IStyleSheet> StyleSheets { get { return _styleSheets; } }

        private int _descriptorHash = 0;
        private string _cssHash;

        public string CssHash
        {
            get
            {
                int descriptorHash = HashStylesheetDescriptors();
                if (descriptorHash != _descriptorHash || _cssHash.IsNullOrEmpty())
                {
                    _descriptorHash = descriptorHash;
                    _cssHash = StyleSheet.Hash(StyleSheets);
                }

                return _cssHash;
            }
        }

        private int HashStylesheetDescriptors()
        {
            // XOR ignores order and cancels pairs, so reordering the sheets or adding the same
            // sheet twice leaves the value unchanged, and the stale CSS hash is reused.
            return _styleSheets.Aggregate(0, (i, sheet) => i ^ sheet.GetHashCode());
        }

        public void ClearHash()
        {
            _cssHash = null;
        }
    }
}
