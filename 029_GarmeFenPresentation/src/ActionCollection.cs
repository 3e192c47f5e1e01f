using System.Collections;

namespace GarmeFen.Presentation;

/// <summary>
/// The query designer's answer to a client request: an ordered list of (action name, argument)
/// pairs, one of 028's ClientAction names each, that the client script runs in order.
/// </summary>
public class ActionCollection : IEnumerable<KeyValuePair<string, object>>
{
    public List<KeyValuePair<string, object>> Actions { get; } = new List<KeyValuePair<string, object>>();

    public void Add(string action) => Add(action, null);

    public void Add(string action, object argument) => Actions.Add(new KeyValuePair<string, object>(action, argument));

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => Actions.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
