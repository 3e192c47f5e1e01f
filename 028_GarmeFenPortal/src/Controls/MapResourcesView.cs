using Newtonsoft.Json.Linq;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The Map Resources pane's control (MapResourcesBootstrapPane's): the client view "mapResources" over the view
    /// state whose key the pane's parameters carry (MapResourcesController serves it).
    /// </summary>
    internal class MapResourcesView : AngularPaneControl
    {
        public const string TemplatePath = "mapResources";

        public MapResourcesView(string parametersJson, string id)
            : base(TemplatePath, (string)JObject.Parse(parametersJson)["ViewStateKey"], id, parametersJson, typeof(MapResourcesView).FullName)
        {
        }
    }
}
