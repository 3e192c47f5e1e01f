/*
 * Carries a Guid as a filter source value, such as an InClause entry.
 */
using System;

namespace ObmeDor.DataSource.Filter
{
    public sealed class GuidSourceValue : ISourceValue
    {
        public GuidSourceValue(Guid value)
        {
            Value = value;
        }

        public Guid Value { get; }
    }
}
