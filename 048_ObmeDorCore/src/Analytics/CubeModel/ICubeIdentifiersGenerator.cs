/*
 * String-level naming for cube objects. The Generate methods derive a name from a pipeline,
 * column, hierarchy or plain string. The Sanitize methods take an existing typed name and return a
 * sanitized string.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface ICubeIdentifiersGenerator
{
  string GenerateHierarchyName(IHierarchyAnalytics hierarchy);
  /// <summary>
  /// Takes a plain string, while the other Generate methods take domain objects.
  /// </summary>
  string GenerateHierarchyLevelName(string name);
  string GenerateDimensionAttributeName(Relational.IColumn column);
  string SanitizeCubeDimensionName(CubeDimensionName cubeDimensionName);
  string SanitizeMeasureGroupName(MeasureGroupName measureGroupName);
  string GenerateMeasureGroupName(IPipeline pipeline);
  string GenerateDimensionName(IPipeline pipeline);
  string SanitizeMeasureName(CMeasureName measureName);
  string SanitizeDimensionAttributeName(AttributeName attributeName);
  string SanitizeColumnName(CColumnName attributeName);
  string SanitizeHierarchyName(HierarchyName name);
  /// <summary>
  /// Role names are the only value sanitized from a plain string rather than a typed name.
  /// </summary>
  string SanitizeRoleName(string roleName);
}
