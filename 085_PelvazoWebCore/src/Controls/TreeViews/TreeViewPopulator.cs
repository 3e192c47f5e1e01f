using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Exceptions;
using Serilog;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// Answers a tree view's requests through its population strategy (written from its callers, the tree view web
    /// service and the folder selection controller): a node's children some levels deep, or the nodes below a node
    /// matching a search expression. A failure becomes a failed response: a message the user may read (a localized
    /// exception) goes with it; any other is only logged.
    /// </summary>
    [InstancePerDependency]
    public class TreeViewPopulator
    {
        private readonly ILogger _log;

        public TreeViewPopulator(ILogger log)
        {
            _log = log;
        }

        public TreeViewNodePopulationResponse PopulateTreeNode(ITreeNodePopulationStrategy populationStrategy, string nodeId, int levelsToPopulate, bool forceRefresh)
        {
            return Respond(nodeId, () => populationStrategy.FetchNodeChildren(nodeId, levelsToPopulate, SearchContext.Empty, forceRefresh));
        }

        public TreeViewNodePopulationResponse Search(ITreeNodePopulationStrategy populationStrategy, string nodeId, string searchExpression)
        {
            return Respond(nodeId, () => populationStrategy.Search(nodeId, new SearchContext(searchExpression)));
        }

        private TreeViewNodePopulationResponse Respond(string nodeId, Func<System.Collections.Generic.IEnumerable<TreeViewNode>> fetch)
        {
            try
            {
                return new TreeViewNodePopulationResponse
                {
                    NodeId = nodeId,
                    Result = TreeViewNodePopulationResult.Success,
                    Nodes = fetch().ToList()
                };
            }
            catch (LocalizedException e)
            {
                _log.Warning(e, "Populating TreeView node {NodeId} failed", nodeId);
                return new TreeViewNodePopulationResponse { NodeId = nodeId, Result = TreeViewNodePopulationResult.FailureWithMessage, ErrorMessage = e.SimpleErrorMessage };
            }
            catch (Exception e)
            {
                _log.Error(e, "Populating TreeView node {NodeId} failed", nodeId);
                return new TreeViewNodePopulationResponse { NodeId = nodeId, Result = TreeViewNodePopulationResult.Failure };
            }
        }
    }
}
