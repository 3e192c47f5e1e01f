/*
 * Checks TreeViewPopulationStrategies and TreeViewPopulator. The first test registers a strategy
 * in one ASP.NET session and expects to find it by id there, but not in a new session. The second
 * runs a populator over strategies whose child fetch returns nodes or throws. Only a
 * LocalizedException's user message may reach the result; any other exception gives a plain
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core.Controls.TreeViews;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class TreeViewTests
    {
        /// <summary>
        /// Children come from the supplied function, with root id "root"; throwing from that
        /// function produces the failure cases.
        /// </summary>
        private class Strategy(Func<string, IEnumerable<TreeViewNode>> children) : TreeNodePopulationStrategy
        {
            public override string RootNodeId => "root";
            public override string RootTreeViewNodeType => "Folder";
            public override TreeViewNode CreateRootNode() => new TreeViewNode { NodeId = RootNodeId };
            protected override IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, SearchContext searchContext, bool forceRefresh) => children(nodeId);
        }

        /// <summary>
        /// Builds a real HttpContext with an in-process session and a fresh session id, so session
        /// state works without a web server; TextWriter.Null discards output.
        /// </summary>
        private static HttpContext NewSession()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            // After the two collections: a 20-minute timeout, a new session, cookie mode, InProc
            // storage, and not read-only.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(Guid.NewGuid().ToString(),
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return context;
        }

        [Fact]
        public void TheTreesWebServiceFindsTheStrategyItsTreeRegisteredInThatSessionOnly()
        {
            var strategy = new Strategy(_ => new TreeViewNode[0]);
            // HttpContext.Current is static, so finally resets it and no session leaks into other
            // tests.
            try
            {
                var session = NewSession();
                HttpContext.Current = session;
                TreeViewPopulationStrategies.Register(strategy);
                Assert.Same(strategy, TreeViewPopulationStrategies.GetPopulationStrategy(strategy.PopulationStrategyId));

                // The same strategy id looked up in a new session must find nothing.
                HttpContext.Current = NewSession();
                Assert.Null(TreeViewPopulationStrategies.GetPopulationStrategy(strategy.PopulationStrategyId));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void OnlyALocalizedFailureSendsItsMessageToTheUser()
        {
            // Logger.None drops all log output, so nothing logged is checked here.
            var populator = new TreeViewPopulator(Serilog.Core.Logger.None);

            // Depth 1 from "root" with a function that appends "/a" gives one child, "root/a".
            var found = populator.PopulateTreeNode(new Strategy(id => new[] { new TreeViewNode { NodeId = id + "/a" } }), "root", 1, false);
            Assert.Equal(TreeViewNodePopulationResult.Success, found.Result);
            Assert.Equal("root/a", Assert.Single(found.Nodes).NodeId);

            // Search takes the same failure path: the result carries the user message "The cube is
            // offline" and the id of the node the search started from.
            var localized = populator.Search(new Strategy(_ => throw new LocalizedException("log only", "The cube is offline")), "root", "Sales");
            Assert.Equal((TreeViewNodePopulationResult.FailureWithMessage, "The cube is offline", "root"), (localized.Result, localized.ErrorMessage, localized.NodeId));

            // Any other exception gives Failure with no message, so its text stays out of the
            // result.
            var other = populator.PopulateTreeNode(new Strategy(_ => throw new InvalidOperationException("internal detail")), "root", 1, false);
            Assert.Equal(TreeViewNodePopulationResult.Failure, other.Result);
            Assert.Null(other.ErrorMessage);
        }
    }
}
