/*
 * Gives the primary-key clause expression state a closed three-way dispatch over column, literal
 * and parameter states. Match returns the chosen handler's result, and Switch runs the chosen
 * action. IsColumn is built on Match. A null state, or any state type not listed, throws
 * ArgumentOutOfRangeException in all three methods, so a new state kind needs a case added to both
 * switches.
 */
#nullable disable
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public static class FlexibleRelationshipPrimaryKeyClauseExpressionStateExtensions
  {
    [Pure]
    public static T Match<T>(
      this IFlexibleRelationshipPrimaryKeyClauseExpressionState expression,
      [InstantHandle] Func<FlexibleRelationshipPrimaryKeyColumnClauseExpressionState, T> column,
      [InstantHandle] Func<FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState, T> literal,
      [InstantHandle] Func<FlexibleRelationshipPrimaryKeyParameterClauseExpressionState, T> parameter)
    {
      // The three cases are exclusive concrete types, and exactly one handler runs. A null state
      // skips every pattern and ends in the default throw.
      switch (expression)
      {
        case FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expression1:
          return column(expression1);
        case FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState expression2:
          return literal(expression2);
        case FlexibleRelationshipPrimaryKeyParameterClauseExpressionState expression3:
          return parameter(expression3);
        default:
          throw new ArgumentOutOfRangeException(nameof (expression));
      }
    }

    public static void Switch(
      this IFlexibleRelationshipPrimaryKeyClauseExpressionState expression,
      [InstantHandle] Action<FlexibleRelationshipPrimaryKeyColumnClauseExpressionState> column,
      [InstantHandle] Action<FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState> literal,
      [InstantHandle] Action<FlexibleRelationshipPrimaryKeyParameterClauseExpressionState> parameter)
    {
      // Same cases and failure rule as Match, with no return value.
      switch (expression)
      {
        case FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expression1:
          column(expression1);
          break;
        case FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState expression2:
          literal(expression2);
          break;
        case FlexibleRelationshipPrimaryKeyParameterClauseExpressionState expression3:
          parameter(expression3);
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof (expression));
      }
    }

    [Pure]
    public static bool IsColumn(
      this IFlexibleRelationshipPrimaryKeyClauseExpressionState expression)
    {
      // The result is true only for the column state, so a literal or parameter state gives false.
      // An unknown or null state throws instead of returning false.
      return expression.Match<bool>(_ => true, _ => false, _ => false);
    }
  }
}
