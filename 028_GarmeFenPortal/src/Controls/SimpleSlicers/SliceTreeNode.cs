/*
 * One node of a client slicer tree, carrying a caption, member unique name, id, and selection and
 * visibility flags. Two factories provide non-selectable placeholder rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public class SliceTreeNode
    {
        public string Text { get; set; }

        public string Tooltip { get; set; }

        public string NodeId { get; set; }

        public string MemberUniqueName { get; set; }

        public bool SelectionNotInherited { get; set; }

        public bool NonSelectable { get; set; }

        public IEnumerable<SliceTreeNode> Children { get; set; }

        public bool Populated { get; set; }

        /// <summary>
        /// Each access builds a new instance, so a caller can change the returned node without
        /// affecting others. The attributes exclude it from both serializers.
        /// </summary>
        [ScriptIgnore]
        [JsonIgnore]
        public static SliceTreeNode SliceLimitExceededNode => new SliceTreeNode
        {
            NodeId = "SliceLimitExceededNodeId",
            Text = SimpleSlicerText.Label_SliceLimitExceeded,
            NonSelectable = true,
            Children = Enumerable.Empty<SliceTreeNode>(),
            Populated = true,
            IsVisible = true
        };

        /// <summary>
        /// Shown in place of an empty level. Like the limit node it has no member unique name, so
        /// selection code must skip it using NonSelectable.
        /// </summary>
        [ScriptIgnore]
        [JsonIgnore]
        public static SliceTreeNode NoSlicesNode => new SliceTreeNode
        {
            NodeId = "NoSlicesNodeId",
            Text = SimpleSlicerText.Label_NoSlices,
            NonSelectable = true,
            Children = Enumerable.Empty<SliceTreeNode>(),
            Populated = true,
            IsVisible = true
        };

        /// <summary>
        /// Defaults to true; ClientSliceTreeBuilder sets it to false for nodes grafted from
        /// selections that are absent from the tuple tree.
        /// </summary>
        public bool IsVisible { get; set; } = true;
    }
}
