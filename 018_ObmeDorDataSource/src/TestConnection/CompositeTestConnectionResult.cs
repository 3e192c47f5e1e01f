using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.DataSource.TestConnection;

/// <summary>
/// The outcomes of testing several connections of one data source, each under its key, in the
/// order they were added. Add leaves this instance unchanged and returns a longer one.
/// </summary>
public class CompositeTestConnectionResult : ITestConnectionResult
{
    private CompositeTestConnectionResult(IReadOnlyList<KeyValuePair<string, TestConnectionResult>> results)
    {
        Results = results;
    }

    public IReadOnlyList<KeyValuePair<string, TestConnectionResult>> Results { get; }

    public static CompositeTestConnectionResult From(string key, TestConnectionResult result) =>
        new(new[] { new KeyValuePair<string, TestConnectionResult>(key, result) });

    public CompositeTestConnectionResult Add(string key, TestConnectionResult result) =>
        new(Results.Append(new KeyValuePair<string, TestConnectionResult>(key, result)).ToList());

    public T Accept<T>(ITestConnectionResultVisitor<T> visitor) => visitor.Visit(this);
}
