using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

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

    /// <summary>
    /// Pairs any two dates (as BooleanNodeComparer pairs booleans), so a changed date shows as a change, not as a
    /// removal and an addition.
    /// </summary>
    public class DateTimeNodeComparer : ISummaryNodeComparer<DateTimeNode>
    {
        public MatchConfidence IsMatch(DateTimeNode from, DateTimeNode to) =>
            AreSame(from, to) ? MatchConfidence.Exact : MatchConfidence.Candidate;

        public bool AreSame(DateTimeNode from, DateTimeNode to) => from.Value == to.Value && from.Format == to.Format;

        public bool AreChildrenOrdered(DateTimeNode node) => false;

        public CompareChildren ChildComparison(DateTimeNode node) => CompareChildren.Individually;

        public IDifferenceDisplayNode CreateDifferenceNode(DateTimeNode from, DateTimeNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren) =>
            new ValueDiffNode(from.Value.ToString("u"), to.Value.ToString("u"));

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<DateTimeNode> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren) =>
            new ValueConflictNode(versions.Select(v => v?.Value.ToString("u")).ToList());
    }
}
