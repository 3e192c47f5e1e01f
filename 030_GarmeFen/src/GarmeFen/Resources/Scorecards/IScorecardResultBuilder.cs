/*
 * Evaluates a scorecard into a tree of result nodes.
 */
using Pelvazo.Collections.Trees;

namespace GarmeFen.Resources.Scorecards
{
  public interface IScorecardResultBuilder
  {
    ITree<IScorecardResultNode> Evaluate();
  }
}
