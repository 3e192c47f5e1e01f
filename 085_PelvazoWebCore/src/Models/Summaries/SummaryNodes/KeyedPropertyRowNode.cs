using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    /// <summary>
    /// A property row that carries a key (a data source setting's key) besides its caption, so a
    /// row still pairs with its earlier version when the caption text changes.
    /// </summary>
    public class KeyedPropertyRowNode : PropertyRowNode
    {
        public KeyedPropertyRowNode(string key, string caption, params ISummaryNode[] children) : base(caption, children)
        {
            Key = key;
        }

        private KeyedPropertyRowNode(string key, string caption, IEnumerable<ISummaryNode> children) : base(caption, children)
        {
            Key = key;
        }

        /// <summary>
        /// Used for matching only and left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public string Key { get; }

        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new KeyedPropertyRowNode(Key, Caption, children);
        }
    }

    public class KeyedPropertyRowNodeComparer : SummaryNodeComparer<KeyedPropertyRowNode>
    {
        /// <summary>
        /// Rows pair only by an identical Key.
        /// </summary>
        public override MatchConfidence IsMatch(KeyedPropertyRowNode from, KeyedPropertyRowNode to)
        {
            return from.Key == to.Key ? MatchConfidence.Exact : MatchConfidence.None;
        }
    }
}
