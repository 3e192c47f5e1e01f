/*
 * Carries one resource-tree node to the client, linked to its parent through ParentId, where null
 * marks a root.
 */
using System;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [UsedInTypeScript]
    public class ResourceTreeNode
    {
        public Guid Id { get; set; }

        public Guid? ParentId { get; set; }

        public Guid ResourceId { get; set; }

        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public string ResourcePath { get; set; } = string.Empty;

        public string ResourceTypeName { get; set; } = string.Empty;

        public ContentPath IconPath { get; set; }
        public IconName IconName { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Left out of both JSON serializers; the builder uses it only for sorting.
        /// </summary>
        [ScriptIgnore, JsonIgnore]
        public int GranularityOrder { get; set; }
    }
}
