/*
 * Decides whether two foreign-key clause expressions, or two primary-key clause expressions, of a
 * flexible relationship are equivalent. Each public overload first handles identity and null. It
 * then matches the first expression's kind (column, literal or parameter) into a small comparer
 * that holds that expression's value. The comparer matches the second expression and returns true
 * only when both expressions are the same kind and their values agree, so a literal and a
 * parameter never compare equal, whatever their text.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines
{
  [SingleInstance(As = new[] { typeof(ObmeDor.Core.DomainModel.Pipelines.IClauseExpressionComparer) })]
  internal class ClauseExpressionComparer : ObmeDor.Core.DomainModel.Pipelines.IClauseExpressionComparer
  {
    public bool AreEquivalent(IFlexibleRelationshipForeignKeyClauseExpression expression1, IFlexibleRelationshipForeignKeyClauseExpression expression2)
    {
      // The same reference, including both being null, counts as equivalent before any matching is
      // done.
      if (ReferenceEquals(expression1, expression2))
      {
        return true;
      }
      // Only the case where exactly one side is null reaches here, because both-null was caught
      // above, and it is never equivalent.
      if (expression1 is null || expression2 is null)
      {
        return false;
      }
      return ExpressionsAreEquivalent(expression1, expression2);
    }

    public bool AreEquivalent(IFlexibleRelationshipPrimaryKeyClauseExpression expression1, IFlexibleRelationshipPrimaryKeyClauseExpression expression2)
    {
      if (ReferenceEquals(expression1, expression2))
      {
        return true;
      }
      if (expression1 is null || expression2 is null)
      {
        return false;
      }
      return ExpressionsAreEquivalent(expression1, expression2);
    }

    private static bool ExpressionsAreEquivalent(IFlexibleRelationshipForeignKeyClauseExpression expression1, IFlexibleRelationshipForeignKeyClauseExpression expression2)
    {
      // This is double dispatch. The generic argument names the nested private interface, so the
      // first Match builds a comparer for expression1's kind, and its IsEquivalentTo runs a second
      // Match on expression2.
      return expression1.Match<IClauseExpressionComparer>(
          column => new ColumnExpressionComparer(column.Column),
          literal => new LiteralExpressionComparer(literal.Value),
          parameter => new ParameterExpressionComparer(parameter.Name))
        .IsEquivalentTo(expression2);
    }

    private static bool ExpressionsAreEquivalent(IFlexibleRelationshipPrimaryKeyClauseExpression expression1, IFlexibleRelationshipPrimaryKeyClauseExpression expression2)
    {
      return expression1.Match<IClauseExpressionComparer>(
          column => new ColumnExpressionComparer(column.Column),
          literal => new LiteralExpressionComparer(literal.Value),
          parameter => new ParameterExpressionComparer(parameter.Name))
        .IsEquivalentTo(expression2);
    }

    // Each implementation captures one expression's value and returns false for every expression
    // kind except its own.
    private interface IClauseExpressionComparer
    {
      bool IsEquivalentTo(IFlexibleRelationshipForeignKeyClauseExpression expression);
      /// <summary>
      /// Both overloads let one comparer type serve foreign-key and primary-key expressions alike,
      /// though the callers above only ever pair like with like.
      /// </summary>
      bool IsEquivalentTo(IFlexibleRelationshipPrimaryKeyClauseExpression expression);
    }

    private class ParameterExpressionComparer : IClauseExpressionComparer
    {
      private readonly ParameterName _parameterName;

      public ParameterExpressionComparer(ParameterName parameterName)
      {
        _parameterName = parameterName;
      }

      public bool IsEquivalentTo(IFlexibleRelationshipForeignKeyClauseExpression expression)
      {
        return expression.Match(
            column => false,
            literal => false,
            parameter => _parameterName == parameter.Name);
      }

      public bool IsEquivalentTo(IFlexibleRelationshipPrimaryKeyClauseExpression expression)
      {
        return expression.Match(
            column => false,
            literal => false,
            parameter => _parameterName == parameter.Name);
      }
    }

    private class LiteralExpressionComparer : IClauseExpressionComparer
    {
      /// <summary>
      /// This is compared with string ==, which is ordinal and case-sensitive, so "Id" and "ID" are
      /// not equivalent.
      /// </summary>
      private readonly string _literalValue;

      public LiteralExpressionComparer(string literalValue)
      {
        _literalValue = literalValue;
      }

      public bool IsEquivalentTo(IFlexibleRelationshipForeignKeyClauseExpression expression)
      {
        return expression.Match(
            column => false,
            literal => _literalValue == literal.Value,
            parameter => false);
      }

      public bool IsEquivalentTo(IFlexibleRelationshipPrimaryKeyClauseExpression expression)
      {
        return expression.Match(
            column => false,
            literal => _literalValue == literal.Value,
            parameter => false);
      }
    }

    private class ColumnExpressionComparer : IClauseExpressionComparer
    {
      private readonly IColumnReference _column;

      public ColumnExpressionComparer(IColumnReference column)
      {
        _column = column;
      }

      public bool IsEquivalentTo(IFlexibleRelationshipForeignKeyClauseExpression expression)
      {
        // Columns match by ColumnId, not by reference, so two distinct reference objects that name
        // the same column are equivalent.
        return expression.Match(
            column1 => _column.ColumnId == column1.Column.ColumnId,
            literal => false,
            parameter => false);
      }

      public bool IsEquivalentTo(IFlexibleRelationshipPrimaryKeyClauseExpression expression)
      {
        return expression.Match(
            column1 => _column.ColumnId == column1.Column.ColumnId,
            literal => false,
            parameter => false);
      }
    }
  }
}
