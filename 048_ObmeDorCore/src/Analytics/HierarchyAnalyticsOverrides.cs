/*
 * Immutable record of per-hierarchy overrides: a localizable name and description, a
 * natural-by-default flag and a list of level names.
 */
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.Analytics;

public record HierarchyAnalyticsOverrides(
  HierarchyId Id,
  LocalizableString Name,
  LocalizableString Description,
  bool NaturalByDefault,
  IReadOnlyList<string> Levels );
