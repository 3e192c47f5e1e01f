/*
 * A leaf condition of a filter tree, holding a column, an operator, an optional negation and a
 * value expression. It never has children. Parent changes only through SetParent.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public class Clause : IMutableFilterNode<Clause>
  {
    public Clause(Guid id)
    {
      // A new clause starts with a null-object column and an empty literal rather than null
      // references, so Column is usable before it is configured.
      this.Column = (ILocalColumnReference) new NullLocalColumnReference();
      this.ValueExpression = (IFilterClauseExpression) new FilterLiteralClauseExpression("");
      this.Id = id;
    }

    public Clause()
      : this(Guid.NewGuid())
    {
    }

    public ILocalColumnReference Column { get; set; }

    public bool Not { get; set; }

    public OperatorType Operator { get; set; }

    [CanBeNull]
    public IFilterClauseExpression ValueExpression { get; set; }

    public IEnumerable<IMutableFilterNode<Clause>> Children
    {
      get => System.Linq.Enumerable.Empty<IMutableFilterNode<Clause>>();
    }

    public IMutableClauseGroup<Clause> Parent { get; private set; }

    public void SetParent(IMutableClauseGroup<Clause> parent) => this.Parent = parent;

    public Guid Id { get; }
  }
}
