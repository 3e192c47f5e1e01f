using System.Collections.Generic;

namespace ObmeDor.UI.ActivityLogging
{
    /// <summary>A detail's plain text value.</summary>
    public class SimpleActivityDetailValue : IActivityDetailValue
    {
        public SimpleActivityDetailValue(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public T Accept<T>(IActivityDetailValueVisitor<T> visitor) => visitor.Visit(this);
    }

    /// <summary>A detail whose value is itself a set of named details.</summary>
    public class ComplexActivityDetailValue : IActivityDetailValue
    {
        public ComplexActivityDetailValue(IReadOnlyList<IActivityDetail> details)
        {
            Details = details;
        }

        public IReadOnlyList<IActivityDetail> Details { get; }

        public T Accept<T>(IActivityDetailValueVisitor<T> visitor) => visitor.Visit(this);
    }

    /// <summary>A detail whose value is a list of values (e.g. one a pipeline).</summary>
    public class ActivityDetailValueGroup : IActivityDetailValue
    {
        public ActivityDetailValueGroup(IReadOnlyList<IActivityDetailValue> values)
        {
            Values = values;
        }

        public IReadOnlyList<IActivityDetailValue> Values { get; }

        public T Accept<T>(IActivityDetailValueVisitor<T> visitor) => visitor.Visit(this);
    }
}
