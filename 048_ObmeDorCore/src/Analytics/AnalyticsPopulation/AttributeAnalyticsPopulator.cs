/*
 * Decides whether a column becomes an enabled cube attribute and, behind a feature switch, whether
 * it is shown as drillthrough. Populate enables the primary key column outright. Any other column
 * must pass every check in ShouldAddAttribute: not a system column, a suitable data type, not a
 * key, not the foreign key of a single-mapping relationship, not another column's name column, and
 * no "id" suffix. When the switch is on and the pipeline has both a measure group and a dimension,
 * the column's display type is then set to Drillthrough.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using Pelvazo.Text;


namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
	[SingleInstance(As = [typeof(IAttributeAnalyticsPopulator)])]
	public class AttributeAnalyticsPopulator : IAttributeAnalyticsPopulator
	{
		/// <summary>
		/// An integer column whose display name contains any of these tokens, ignoring case, counts
		/// as an attribute whatever its distinct count.
		/// </summary>
		private readonly static string[] ProbablyAttributeTokens = new string[]
		{
			"Status", "Type"
		};

		private IIsPelvazoSystemColumnJudge _isPelvazoSystemColumnJudge;
		/// <summary>
		/// Both limits are exclusive: a string of length 249 qualifies and one of 250 does not, and
		/// 99 distinct integers qualify but 100 do not.
		/// </summary>
		public const int MaxAttributeStringLength = 250;
		public const int MaxIntegerDistinctCount = 100;

		public AttributeAnalyticsPopulator(IIsPelvazoSystemColumnJudge isPelvazoSystemColumnJudge)
		{
			_isPelvazoSystemColumnJudge = isPelvazoSystemColumnJudge;
		}

		public void Populate(IColumn column, IStepDataInfo dataInfo, IEnumerable<ICubeRelationship> cubeRelationships, IPipelineAnalytics analytics)
		{
			// The || short-circuits, so the primary key is enabled without running any of the
			// exclusion checks.
			if (IsPrimaryKeyColumn(column, analytics) || ShouldAddAttribute(column, dataInfo, cubeRelationships, analytics))
			{
				analytics[column.Id].AttributeAnalytics.Enabled = true;
			}

			if (!ModellerCoreSwitch.DetailAttributeDisplayType.Enabled)
			{
				return;
			}

			if (analytics == null)
			{
				return;
			}

			if (analytics.MeasureGroupEnabled && analytics.DimensionEnabled)
			{
				analytics[column.Id].AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Drillthrough;
			}
		}

		private static bool IsPrimaryKeyColumn(IColumn column, IPipelineAnalytics analytics)
		{
			return column.Id == analytics.PrimaryKeyColumnId;
		}

		private bool ShouldAddAttribute(IColumn column, IStepDataInfo dataInfo, IEnumerable<ICubeRelationship> cubeRelationships, IPipelineAnalytics analytics)
		{
			// The checks run in this order and stop at the first that fails, so later ones are
			// skipped for system or unsuitable columns.
			return !_isPelvazoSystemColumnJudge.IsPelvazoSystemColumn(column.Id)
			       && IsSuitableForAttribute(column, dataInfo)
			       && !analytics.IsKey(column.Id)
				   && !ColumnIsPartOfRelationshipWithSingleMapping(column, cubeRelationships)
			       && !ColumnIsNameColumn(column, analytics)
			       && !ColumnNameChecker.HasIdentifierSuffix(column);
		}

		private static bool ColumnIsPartOfRelationshipWithSingleMapping(IColumn column, IEnumerable<ICubeRelationship> cubeRelationships)
		{
			// Only relationships for which Mappings.IsSingular() holds are considered, and the
			// column is excluded when it is the foreign key of any of their mappings.
			return cubeRelationships.Where(r => r.Mappings.IsSingular()).SelectMany(r => r.Mappings).Any(m => m.ForeignKey.ColumnId == column.Id);
		}

		private static bool IsSuitableForAttribute(IColumn column, IStepDataInfo dataInfo)
		{
			// dataInfo may be null, and then integer columns qualify only through the name tokens.
			var columnDataInfo = dataInfo?[column.Id];
			return column.DataType.Match(integerDataType =>
				{
					// && binds tighter than ||, so an integer column named "OrderStatus" with 5000
					// distinct values still qualifies through the "Status" token.
					return columnDataInfo != null && columnDataInfo.DistinctCount < MaxIntegerDistinctCount
					                              || ProbablyAttributeTokens.Any(t => column.Name.Display.Value.Contains(t, System.StringComparison.InvariantCultureIgnoreCase));
				},
				stringDataType => stringDataType.Length < MaxAttributeStringLength || LengthIsUnknown(stringDataType),
				dateTimeDataType => false,
				numericDataType => false,
				binaryDataType => false,
				booleanDataType => true,
				dateDataType => false,
				picklist => true);
		}

		/// <summary>
		/// StringDataType.Default is treated as an unknown length, so such strings qualify whatever
		/// their declared size.
		/// </summary>
		private static bool LengthIsUnknown(StringDataType dataType)
		{
			return dataType.Equals(StringDataType.Default);
		}

		private static bool ColumnIsNameColumn(IColumn column, IPipelineAnalytics analytics)
		{
			// Scans every column's analytics, so a column picked as some attribute's name column
			// is not also added as an attribute itself.
			return analytics.ColumnAnalytics.Values.Any(v => v.AttributeAnalytics.NameColumn != null &&
			                                                 v.AttributeAnalytics.NameColumn.ColumnId == column.Id);
		}
	}
}
