using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Models.DimensionTree;
using GarmeFen.Presentation;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controls
{
    public static class DropDownListExtensions
    {
        /// <summary>
        /// Updates the passed in DropDownList to contain all the available cube connections
        /// and sets the SelectedValue to the current connection.
        /// </summary>
        /// <param name="resourceConnections">A list of cube connections tied to a resource; optional</param>
        /// <remarks>
        /// Translates to old ResourceControlBase.PopulateCubeConnections
        /// </remarks>
        public static void PopulateCubeConnections(this DropDownList target, IEnumerable<ICubeConnectionInfo> connections, ICubeConnectionInfo currentConnection, IEnumerable<ICubeConnectionInfo> resourceConnections = null)
        {
            target.Items.Clear();
            // The array cast avoids enumerating the connections twice.
            var listInfo = GetPopulateDropDownInfo(connections as ICubeConnectionInfo[] ?? connections.ToArray(), currentConnection, resourceConnections);
            listInfo.Items.ForEach(kvp => target.Items.Add(new ListItem(kvp.Key, kvp.Value)));

            string currentConnectionJson = ConnectionDropDownValue(currentConnection);

            // Selects only when the value is one of the listed items; setting SelectedValue to a
            // missing value would throw.
            if (currentConnection != null && target.Items.OfType<ListItem>().Any(item => item.Value == currentConnectionJson))
            {
                target.SelectedValue = currentConnectionJson;
            }

            // A single choice leaves the list disabled.
            target.Enabled = target.Items.Count > 1;
        }

        public static string BuildCaption(this ICubeConnectionInfo connectionInfo)
        {
            // Throws for connections that cannot be queried, since the cube definition is needed
            // for the caption.
            if (!connectionInfo.CanQuery())
            {
                throw new ArgumentException("Connection is invalid", nameof(connectionInfo));
            }

            var cube = CubeDefinitionFactory.GetCubeDef(connectionInfo);
            // For example database "Sales" with cube caption "Orders" gives "Sales - Orders".
            return connectionInfo.DatabaseName + " - " + cube.Caption;
        }

        private static IEnumerable<KeyValuePair<string, string>> BuildConnectionList(IEnumerable<ICubeConnectionInfo> connections)
        {
            var list = new List<KeyValuePair<string, string>>();

            foreach (var connection in connections.Where(c => c.CanQuery()))
            {
                var caption = connection.BuildCaption();
                // Captions act as keys: a later connection with the same caption is dropped, so
                // the first one wins.
                if (list.None(c => c.Key == caption))
                {
                    list.Add(new KeyValuePair<string, string>(caption, connection.ConnectionDropDownValue()));
                }
            }

            return list.OrderBy(kvp => kvp.Key);
        }

        /// <summary>
        /// Adds an action to the response that populates the client side connection drop down
        /// with all the available connections and selects the current connection
        /// </summary>
        /// <remarks>
        /// Translates to the old ResourceControlBase.PopulateCubeConnectionsRefresh
        /// </remarks>
        public static void PopulateConnectionDropDown(this ActionCollection response, IEnumerable<ICubeConnectionInfo> connections, IEnumerable<ICubeConnectionInfo> resourceConnections, ICubeConnectionInfo currentConnection)
        {
            var info = GetPopulateDropDownInfo(connections, currentConnection, resourceConnections);
            response.Add(ClientAction.PopulateCubeDropDownAction, info);
        }

        public static PopulateDropDownInfo GetPopulateDropDownInfo(this IEnumerable<ICubeConnectionInfo> connections, ICubeConnectionInfo currentConnection, IEnumerable<ICubeConnectionInfo> resourceConnections = null)
        {
            var connectionList = connections.ToList();
            var info = new PopulateDropDownInfo();
            info.Items.AddRange(BuildConnectionList(connectionList));
            // Without a current connection, the first item by caption is selected, or null when
            // the list is empty.
            info.SelectedValue = currentConnection != null ?
                ConnectionDropDownValue(currentConnection) :
                info.Items.Any() ? info.Items.First().Value : null;
            // The drop-down shows when more than one connection exists; resource connections count
            // first when given.
            info.DisplayDropDown = (resourceConnections ?? connectionList).CountExceeds(1);
            // True only when the resource has several connections but none of them are available
            // here.
            info.MultipleConnections = resourceConnections != null && resourceConnections.CountExceeds(1) && connectionList.None();
            return info;
        }

        public static ICubeConnectionInfo GetSelectedConnection(this DropDownList list, IHasCubeConnections connectionSource)
        {
            // A null result falls back to an empty info, which then matches whatever connection
            // Matches accepts, usually none.
            var connectionInfo = JsonConvert.DeserializeObject<DimensionTreeConnectionInfo>(list.SelectedValue)
                                 ?? new DimensionTreeConnectionInfo();

            return connectionSource.AccessibleConnections
                .FirstOrDefault(c => connectionInfo.Matches(c));
        }

        /// <summary>
        /// Serializes the gathered information to a string to be used by the
        /// client side or searching the items contained in the drop down
        /// to be used server side.
        /// </summary>
        public static string ConnectionDropDownValue(this ICubeConnectionInfo connection)
        {
            // The same JSON serves as item value and selection, so matching relies on identical
            // serialization.
            return JsonConvert.SerializeObject(connection.DimensionTreeConnectionInfo(), Formatting.None);
        }
    }
}
