/*
 * A string summary node whose value is a pipeline's display name. It also carries the pipeline id
 * and database name for matching, and JsonIgnore keeps these extras out of JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Role
{
    [UsedInTypeScript]
    public class PipelineNameNode : StringNode
    {
        public PipelineNameNode(Guid id, string displayName, string databaseName) : base(displayName)
        {
            Id = id;
            DatabaseName = databaseName;
        }

        [JsonIgnore]
        public Guid Id
        {
            get;
            private set;
        }

        [JsonIgnore]
        public string DisplayName => Value;

        [JsonIgnore]
        public string DatabaseName
        {
            get;
            private set;
        }

        /// <summary>
        /// Children are ignored: the copy keeps only the id, display name and database name.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new PipelineNameNode(Id, DisplayName, DatabaseName);
        }
    }
}
