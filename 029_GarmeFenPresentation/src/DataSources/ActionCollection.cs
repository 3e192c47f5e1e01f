using System.Collections;

namespace GarmeFen.Presentation.DataSources;

/// <summary>
/// Client actions a controller answers with (ICubeSettingsResponse.Actions, IDataSourceClientController.ViewCube):
/// an ordered list of (action name, argument) pairs the client script runs in order. Same shape as 028's
/// query-designer GarmeFen.Portal.Controls.ActionCollection, which 028 cannot lend to 029.
/// </summary>
public class ActionCollection : IEnumerable<KeyValuePair<string, object>>
{
    public List<KeyValuePair<string, object>> Actions { get; } = new List<KeyValuePair<string, object>>();

    public void Add(string action) => Add(action, null);

    public void Add(string action, object argument) => Actions.Add(new KeyValuePair<string, object>(action, argument));

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => Actions.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
