/*
 * Turns a filter tree of clause groups into a nested constraint tree. Each leaf clause is handed
 * to the injected factory. Each group becomes a QCompositeConstraint whose operator is the group's
 * logical operator converted by name. The read-only and mutable tree shapes get parallel
 * overloads, and both recurse through one shared generic group builder.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class ConstraintBuilder<TLeaf>
{
    private readonly IConstraintFactory<TLeaf> _constraintFactory;

    public ConstraintBuilder(IConstraintFactory<TLeaf> constraintFactory)
    {
        _constraintFactory = constraintFactory;
    }

    public IConstraint? Build(IReadOnlyClauseGroup<TLeaf> root)
    {
        // A null root yields no constraint instead of throwing, so callers must handle a null
        // result.
        if (root is null)
        {
            return null;
        }

        return BuildGroupConstraint<IReadOnlyFilterNode<TLeaf>, IReadOnlyClauseGroup<TLeaf>>(root, BuildNodeConstraint);
    }

    public IConstraint? Build(IMutableClauseGroup<TLeaf> root)
    {
        if (root is null)
        {
            return null;
        }

        return BuildGroupConstraint<IMutableFilterNode<TLeaf>, IMutableClauseGroup<TLeaf>>(root, BuildNodeConstraint);
    }

    private IConstraint BuildNodeConstraint(IReadOnlyFilterNode<TLeaf> node)
    {
        // Match dispatches on the node kind. A leaf clause goes to the factory, and a nested group
        // recurses into the group builder with this same method as the child callback.
        return FilterNodeExtensions.Match(node, clause => BuildClauseConstraint(clause),
            group => BuildGroupConstraint<IReadOnlyFilterNode<TLeaf>, IReadOnlyClauseGroup<TLeaf>>(group,
                BuildNodeConstraint)!);
    }

    private IConstraint BuildNodeConstraint(IMutableFilterNode<TLeaf> node)
    {
        return FilterNodeExtensions.Match(node, clause => BuildClauseConstraint(clause),
            group => BuildGroupConstraint<IMutableFilterNode<TLeaf>, IMutableClauseGroup<TLeaf>>(group,
                BuildNodeConstraint)!);
    }

    private IConstraint BuildClauseConstraint(TLeaf clause)
    {
        return _constraintFactory.Create(clause);
    }

    private static IConstraint? BuildGroupConstraint<TNode, TParent>(TParent clauseGroup,
        Func<TNode, IConstraint> buildConstraint)
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // A group with no children yields null rather than an empty composite. For example, a root
        // holding two clauses and one nested group with one clause gives a composite of three
        // constraints, the third being a one-element composite.
        if (clauseGroup.Children.Any())
        {
            return new QCompositeConstraint(clauseGroup.Children.Select(buildConstraint).NotNull()
                .ToArray(), clauseGroup.LogicalOperator.ConvertByName<CompositeConstraintOperator>());
        }

        return null;
    }
}
