/*
 * Analytics settings for one hierarchy. Id, name and description are read-only, while the enabled
 * and force-natural flags are settable. Levels are replaced only through SetLevels, and settings
 * can also be copied from overrides.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics;

public interface IHierarchyAnalytics
{
  HierarchyId Id { get; }
  LocalizableString Name { get; }
  LocalizableString Description { get; }
  bool Enabled { get; set; }
  IReadOnlyList<HierarchyLevel> Levels { get; }
  void SetLevels(IEnumerable<HierarchyLevel> levels);
  bool ForceNatural { get; set; }

  #region Natural Hierarchy
  /// <summary>
  /// Null allowed, per the CanBeNull mark.
  /// </summary>
  [CanBeNull]
  LocalizableString HierarchyAttributeName { get; }
  #endregion

  void CopyFrom(HierarchyAnalyticsOverrides hierarchy, IPipelineTableSchema pipelineSchema);
}
