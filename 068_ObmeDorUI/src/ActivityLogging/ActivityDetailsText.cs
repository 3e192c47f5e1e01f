using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.ActivityLogging
{
    /// <summary>
    /// The activity log's text of an activity's details: one "key: value" line a detail; a complex
    /// value as its details in braces, a group as its values in brackets.
    /// </summary>
    internal class ActivityDetailsText : IActivityDetailValueVisitor<string>
    {
        private static readonly ActivityDetailsText Instance = new ActivityDetailsText();

        public static string Render(IReadOnlyList<IActivityDetail> details)
            => details == null ? string.Empty : string.Join(Environment.NewLine, details.Select(Line));

        private static string Line(IActivityDetail detail) => detail.Key + ": " + detail.Value.Accept(Instance);

        public string Visit(SimpleActivityDetailValue value) => value.Value;

        public string Visit(ComplexActivityDetailValue value) => "{" + string.Join(", ", value.Details.Select(Line)) + "}";

        public string Visit(ActivityDetailValueGroup value) => "[" + string.Join(", ", value.Values.Select(v => v.Accept(this))) + "]";
    }
}
