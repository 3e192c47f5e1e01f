using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// Pattern-matching helpers for <see cref="IQueryValue"/>.
/// </summary>
public static class QueryValueExtensions
{
  /// <summary>Dispatch on the two members of <see cref="IQueryValue"/> and produce a single structured value.</summary>
  /// <typeparam name="T">Return type produced by either branch.</typeparam>
  /// <param name="value">Value to dispatch.</param>
  /// <param name="literal">Called when <paramref name="value"/> is <see cref="QueryLiteralValue"/>; receives the typed literal.</param>
  /// <param name="column">Called when <paramref name="value"/> is <see cref="QueryColumnValue"/>; receives the typed column reference.</param>
  /// <returns>Whatever the matching branch returned.</returns>
  [Pure]
  public static T Match<T>(
      this IQueryValue value,
      [InstantHandle] Func<QueryLiteralValue, T> literal,
      [InstantHandle] Func<QueryColumnValue, T> column) => value switch
      {
        QueryLiteralValue literalValue => literal(literalValue),
        QueryColumnValue columnValue => column(columnValue),
        _ => throw new ArgumentOutOfRangeException(nameof(value), value, null),
      };
}
