/*
 * Script-callable web service that fills in tree view nodes and runs tree searches for client tree
 * controls. Both web methods follow the same path: acquire the session, resolve the population
 * strategy by its identifier, and hand the work to the populator injected in the constructor. When
 * no strategy matches, neither method calls the populator. Each instead logs a warning and returns
 * a failure response whose message goes back to the client.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Olap;
using Pelvazo.Exceptions;
using Pelvazo.Logging;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Controls.TreeViews;
using System;

namespace GarmeFen.Portal.Controls.TreeViews {
    [WebService(Namespace = "https://webservices.example/BI")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [ScriptService]
    [GenerateScriptType(typeof(NavigationPaneView))]
    [GenerateScriptType(typeof(NodeType))]
    public class TreeViewWebServices : WebService {
        /// <summary>
        /// Assigned only through the injection callback in the constructor; both web methods call
        /// it without a null check.
        /// </summary>
        private TreeViewPopulator _treeViewPopulator;

        #region Constructors

        public TreeViewWebServices() {
            FakeInjection.Construct.With((TreeViewPopulator treeViewPopulator) => {
                _treeViewPopulator = treeViewPopulator;
            });
        }

        #endregion

        [WebMethod]
        public TreeViewNodePopulationResponse PopulateTreeNode(String populationStrategyId, String nodeId, int levelsToPopulate, Boolean forceRefresh) {
            // Runs before the strategy lookup, so the session is acquired even for requests that
            // end up failing.
            WebServiceHelper.AcquireSession();

            var populationStrategy = TreeViewPopulationStrategies.GetPopulationStrategy(populationStrategyId);
            // An unknown identifier produces a FailureWithMessage response that echoes the
            // requested node id, so the caller can tell which node failed.
            if(populationStrategy is null) {
                Log.Warning("Populating TreeView node failed: no population strategy matches the specified identifier");
                return new TreeViewNodePopulationResponse {
                    NodeId = nodeId,
                    ErrorMessage = "No TreeViewNode population strategy matches the specified identifier.",
                    Result = TreeViewNodePopulationResult.FailureWithMessage
                };
            }

            // Population depth and cache bypass are passed through unchanged; how levelsToPopulate
            // and forceRefresh are applied is up to the populator.
            return _treeViewPopulator.PopulateTreeNode(populationStrategy, nodeId, levelsToPopulate, forceRefresh);
        }

        [WebMethod]
        public TreeViewNodePopulationResponse Search(String populationStrategyId, String nodeId, String searchExpression) {
            WebServiceHelper.AcquireSession();

            var populationStrategy = TreeViewPopulationStrategies.GetPopulationStrategy(populationStrategyId);
            if(populationStrategy is null) {
                Log.Warning("TreeView search error: no population strategy matches the specified identifier");
                // Unlike the population failure above, this response leaves NodeId unset.
                return new TreeViewNodePopulationResponse {
                    ErrorMessage = "No TreeViewNode population strategy matches the specified identifier.",
                    Result = TreeViewNodePopulationResult.FailureWithMessage
                };
            }

            return _treeViewPopulator.Search(populationStrategy, nodeId, searchExpression);
        }
    }
}
