/*
 * Wraps another cell set evaluator and forwards every member to it unchanged, except the overload
 * that takes known levels. That overload drops the levels and evaluates the page alone.
 * ShowHiddenMembers reads and writes straight through, so the wrapper keeps no state of its own
 * beyond the inner reference.
 */
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class IgnoreKnownLevelsCellSetEvaluator : ICellSetEvaluator
{
    private readonly ICellSetEvaluator _innerEvaluator;

    public IgnoreKnownLevelsCellSetEvaluator(ICellSetEvaluator innerEvaluator)
    {
        _innerEvaluator = innerEvaluator;
    }

    public CellSetSnapshot Evaluate()
    {
        return _innerEvaluator.Evaluate();
    }

    public CellSetSnapshot Evaluate(IPagingRectangle page)
    {
        return _innerEvaluator.Evaluate(page);
    }

    /// <summary>
    /// The knownLevels argument is ignored here, so the inner evaluator never receives it.
    /// </summary>
    public CellSetSnapshot Evaluate(IPagingRectangle page, IEnumerable<IEnumerable<IPelvazoLevel>> knownLevels)
    {
        return Evaluate(page);
    }

    public Size EvaluateQueryDimensions()
    {
        return _innerEvaluator.EvaluateQueryDimensions();
    }

    public string GetMdx()
    {
        return _innerEvaluator.GetMdx();
    }

    public bool ShowHiddenMembers
    {
        get => _innerEvaluator.ShowHiddenMembers;
        set => _innerEvaluator.ShowHiddenMembers = value;
    }
}
