/*
 * Query arguments in two forms, a single source value or a sequence of values, each with its
 * format specifier. Accept calls visitor.Visit(this), which resolves to the visitor overload for
 * the concrete type, so visitors handle each form separately.
 */
using System.Collections.Generic;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon
{
    public class QueryArgument : IQueryArgument
    {
        public QueryArgument(ISourceValue value, string formatSpecifier)
        {
            Value = value;
            FormatSpecifier = formatSpecifier;
        }

        public ISourceValue Value { get; }
        public string FormatSpecifier { get; }
        public TOut Accept<TOut>(IQueryArgumentVisitor<TOut> visitor)
        {
            return visitor.Visit(this);
        }
    }

    public class CompositeQueryArgument : IQueryArgument
    {
        public CompositeQueryArgument(IEnumerable<ISourceValue> values, string formatSpecifier)
        {
            // The sequence is stored as passed, so any later enumeration of Values reads the
            // caller's sequence.
            Values = values;
            FormatSpecifier = formatSpecifier;
        }

        public IEnumerable<ISourceValue> Values { get; }
        public string FormatSpecifier { get; }
        public TOut Accept<TOut>(IQueryArgumentVisitor<TOut> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
