/*
 * Gives IFilterClauseExpression a closed three-way dispatch over column, literal and parameter
 * expressions. Match returns the chosen handler's result, and Switch runs the chosen action.
 * Exactly one handler is called, and it is called at once. Any other implementation throws
 * ArgumentOutOfRangeException, so a new expression kind needs a case added to both methods.
 */
#nullable disable
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public static class FilterClauseExpressionExtensions
  {
    [Pure]
    public static T Match<T>(
      this IFilterClauseExpression expression,
      [InstantHandle] Func<FilterColumnClauseExpression, T> column,
      [InstantHandle] Func<FilterLiteralClauseExpression, T> literal,
      [InstantHandle] Func<FilterParameterClauseExpression, T> parameter)
    {
      // A null expression matches no type pattern and falls to the default case, so it throws
      // instead of reaching a handler.
      switch (expression)
      {
        case FilterColumnClauseExpression expression1:
          return column(expression1);
        case FilterLiteralClauseExpression expression2:
          return literal(expression2);
        case FilterParameterClauseExpression expression3:
          return parameter(expression3);
        default:
          throw new ArgumentOutOfRangeException(nameof (expression));
      }
    }

    public static void Switch(
      this IFilterClauseExpression expression,
      [InstantHandle] Action<FilterColumnClauseExpression> column,
      [InstantHandle] Action<FilterLiteralClauseExpression> literal,
      [InstantHandle] Action<FilterParameterClauseExpression> parameter)
    {
      // Same case order and failure rule as Match, with no return value.
      switch (expression)
      {
        case FilterColumnClauseExpression expression1:
          column(expression1);
          break;
        case FilterLiteralClauseExpression expression2:
          literal(expression2);
          break;
        case FilterParameterClauseExpression expression3:
          parameter(expression3);
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof (expression));
      }
    }
  }
}
