using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    /// <summary>
    /// A date and time shown in a summary; the client formats Value by Format, as it does for
    /// DateTimeHtmlConversion's time elements.
    /// </summary>
    [UsedInTypeScript]
    public class DateTimeNode : ISummaryNode
    {
        public DateTimeNode(DateTime value, DateTimeFormat format)
        {
            Value = value;
            Format = format;
        }

        public DateTime Value { get; }

        public DateTimeFormat Format { get; }

        [CustomTypeScriptType("'dateTimeNode'")] public string TemplateName => "dateTimeNode";

        public IEnumerable<ISummaryNode> Children { get { yield break; } }

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return this;
        }

        public override string ToString()
        {
            return GetType().Name + ": " + Value.ToString("u");
        }
    }
}
