/*
 * Turns a data-source filter tree into the mutable loader filter used by the root loader. Convert
 * flattens the tree with the injected IDefaultFilterFlattener, forces the root operator to And,
 * then ConvertGroup walks the tree recursively. Each group and each clause is rebuilt as a loader
 * node with a fresh Guid, and ConvertClause maps the three clause kinds onto LoaderClause
 * operators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines;

using ObmeDor.DataSource.Filter;

/// <summary>
/// Registered with Autofac as one shared instance; its only state is the flattener it is given.
/// </summary>
[SingleInstance(As = new []
{
  typeof (IDefaultSourceToRootLoaderFilterConverter)
})]
public class DefaultSourceToRootLoaderFilterConverter(
  IDefaultFilterFlattener defaultFilterFlattener) : 
  IDefaultSourceToRootLoaderFilterConverter
{
  private readonly IDefaultFilterFlattener _defaultFilterFlattener = defaultFilterFlattener;

  /// <summary>
  /// This is the entry point to the working environment of the root.
  /// Because of this we should not return something independent, but include this usage in the actual ClauseGroup interface.
  /// That ensures that if objects ever change, that you won't break the ability to traverse the filter.
  /// </summary>
  public IMutableClauseGroup<LoaderClause> Convert(
    ClauseGroup<IDefaultClause> clauseGroup)
  {
    // Flattening runs before the And check, because flattening can change the root operator when
    // the root holds a single group.
    return DefaultSourceToRootLoaderFilterConverter.ConvertGroup(DefaultSourceToRootLoaderFilterConverter.EnsureRootGroupOperatorIsAnd(this._defaultFilterFlattener.FlattenGroup(clauseGroup)));
  }

  private static ClauseGroup<IDefaultClause> EnsureRootGroupOperatorIsAnd(
    ClauseGroup<IDefaultClause> flattenedGroup)
  {
    // A non-And root is wrapped rather than rewritten: a flattened Or(a, b) becomes And(Or(a, b)),
    // which keeps the meaning while giving an And root.
    return flattenedGroup.LogicalOperator == LogicalOperator.And ? flattenedGroup : new ClauseGroup<IDefaultClause>(LogicalOperator.And, (IReadOnlyList<IFilterNode<IDefaultClause>>) flattenedGroup.ToEnumerable<ClauseGroup<IDefaultClause>>());
  }

  private static IMutableClauseGroup<LoaderClause> ConvertGroup(
    ClauseGroup<IDefaultClause> clauseGroup)
  {
    // Recurses through ConvertGroup for nested groups, so the whole tree is copied into new loader
    // nodes in the original child order.
    IEnumerable<IMutableFilterNode<LoaderClause>> children = clauseGroup.Children.Select<IFilterNode<IDefaultClause>, IMutableFilterNode<LoaderClause>>(c => c.Match<IDefaultClause, IMutableFilterNode<LoaderClause>>(clause => DefaultSourceToRootLoaderFilterConverter.ConvertClause(clause), group => DefaultSourceToRootLoaderFilterConverter.ConvertGroup(group))).NotNull<IMutableFilterNode<LoaderClause>>();
    // Every converted group gets a new Guid, so identifiers are not stable across calls.
    Filter.ClauseGroup<LoaderClause> loaderClauseGroup = Filter.ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid(), children);
    // The operator is set after creation and carried over through ConvertByName into the
    // Pipelines.Filter LogicalOperator type.
    loaderClauseGroup.SetLogicalOperator(clauseGroup.LogicalOperator.ConvertByName<ObmeDor.Core.DomainModel.Pipelines.Filter.LogicalOperator>());
    return loaderClauseGroup;
  }

  private static LoaderClause ConvertClause(IDefaultClause clause)
  {
    // Not is always false; HasValue carries no value expression, while Equal and In refer to their
    // value through the clause's ParameterName.
    return clause.Match<LoaderClause>((Func<HasValueDefaultClause, LoaderClause>) (hasValue => new LoaderClause(Guid.NewGuid())
    {
      ColumnName = ((DefaultClause) hasValue).ColumnName,
      Not = false,
      Operator = OperatorType.HasValue,
      ValueExpression = (ILoaderClauseExpression) null
    }), (Func<EqualDefaultClause, LoaderClause>) (equal => new LoaderClause(Guid.NewGuid())
    {
      ColumnName = ((DefaultClause) equal).ColumnName,
      Not = false,
      Operator = OperatorType.Equal,
      ValueExpression = (ILoaderClauseExpression) new ParameterLoaderClauseExpression(new ParameterName(equal.ParameterName))
    }), (Func<InDefaultClause, LoaderClause>) (@in => new LoaderClause(Guid.NewGuid())
    {
      ColumnName = ((DefaultClause) @in).ColumnName,
      Not = false,
      Operator = OperatorType.In,
      ValueExpression = (ILoaderClauseExpression) new ParameterLoaderClauseExpression(new ParameterName(@in.ParameterName))
    }));
  }
}
