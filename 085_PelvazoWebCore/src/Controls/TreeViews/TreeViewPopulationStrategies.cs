using System.Collections.Concurrent;
using System.Web;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// The population strategies of the tree views a user's session has shown, by their ids (written from its
    /// callers): a tree view registers its strategy when it hands the id to the client, and the tree's web service
    /// and the popups' postbacks find the same instance by that id. Unknown ids, or no session, give null.
    /// </summary>
    public static class TreeViewPopulationStrategies
    {
        private const string SessionKey = "TreeViewPopulationStrategies";

        public static void Register(ITreeNodePopulationStrategy populationStrategy)
        {
            var strategies = Strategies(create: true);
            if (strategies != null)
            {
                strategies[populationStrategy.PopulationStrategyId] = populationStrategy;
            }
        }

        public static ITreeNodePopulationStrategy GetPopulationStrategy(string populationStrategyId)
        {
            var strategies = Strategies(create: false);
            return populationStrategyId != null && strategies != null && strategies.TryGetValue(populationStrategyId, out var strategy)
                ? strategy
                : null;
        }

        private static ConcurrentDictionary<string, ITreeNodePopulationStrategy> Strategies(bool create)
        {
            var session = HttpContext.Current?.Session;
            if (session == null)
            {
                return null;
            }

            var strategies = session[SessionKey] as ConcurrentDictionary<string, ITreeNodePopulationStrategy>;
            if (strategies == null && create)
            {
                strategies = new ConcurrentDictionary<string, ITreeNodePopulationStrategy>();
                session[SessionKey] = strategies;
            }

            return strategies;
        }
    }
}
