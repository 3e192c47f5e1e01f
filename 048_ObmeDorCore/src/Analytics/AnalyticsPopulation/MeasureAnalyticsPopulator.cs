/*
 * Decides for each column whether it should become a measure. It always writes a MeasureAnalytics
 * with Sum aggregation and the data type's default format string, enabled or not. A column
 * qualifies when its type suits a measure, it is not a key, it is not a foreign key in any cube
 * relationship mapping, and its name lacks an identifier suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
    [SingleInstance(As = new[] { typeof(IMeasureAnalyticsPopulator) })]
    public class MeasureAnalyticsPopulator : IMeasureAnalyticsPopulator
    {
        private readonly DataTypeMeasureFormatStringJudge dataTypeMeasureFormatStringJudge;

        // Matched as case-insensitive substrings of the column's display name, and only for
        // integer columns.
        private static readonly string[] ProbablyMeasureTokens = { "Amount", "Quantity", "Value" };
        // Integer columns with at least this many distinct values qualify without a name token.
        public const    int      MinIntegerDistinctCount = 100;

        public MeasureAnalyticsPopulator(DataTypeMeasureFormatStringJudge dataTypeMeasureFormatStringJudge)
        {
            this.dataTypeMeasureFormatStringJudge = dataTypeMeasureFormatStringJudge;
        }

        public void Populate(IColumn column, IStepDataInfo dataInfo, IEnumerable<ICubeRelationship> cubeRelationships, IPipelineAnalytics analytics)
        {
            var enabled = ShouldAddMeasure(column, dataInfo, cubeRelationships, analytics);
            // Overwrites any earlier measure analytics for the column, including when enabled is
            // false.
            analytics[column.Id].MeasureAnalytics = new MeasureAnalytics(enabled, MeasureAggregationType.Sum, GetMeasureFormatForDataType(column), false, null);
        }

        private static bool ShouldAddMeasure(IColumn column, IStepDataInfo dataInfo, IEnumerable<ICubeRelationship> cubeRelationships, IPipelineAnalytics analytics)
        {
            // The cheap type check runs first; the later checks run only for suitable columns.
            return IsSuitableForMeasure(column, dataInfo) 
                && !analytics.IsKey(column.Id) 
                && !ColumnIsPartOfARelationshipMapping(column, cubeRelationships)
                && !ColumnNameChecker.HasIdentifierSuffix(column);
        }

        private static bool ColumnIsPartOfARelationshipMapping(IColumn column, IEnumerable<ICubeRelationship> cubeRelationships)
        {
            // Looks across the mappings of every relationship for a foreign key pointing at this
            // column.
            return cubeRelationships.SelectMany(r => r.Mappings).Any(m => m.ForeignKey.ColumnId == column.Id);
        }

        private static bool IsSuitableForMeasure(IColumn column, IStepDataInfo dataInfo)
        {
            // With null dataInfo, or no entry for the column, integer columns can qualify only
            // through their name.
            ColumnDataInfo columnDataInfo = dataInfo?[column.Id];
            // Example: an integer column with 150 distinct values qualifies; one with 40 distinct
            // values named "OrderQuantity" qualifies via "Quantity"; numeric always qualifies; the
            // other listed types never do.
            return column.DataType.Match
                (
                    integerDataType => (columnDataInfo != null && columnDataInfo.DistinctCount >= MinIntegerDistinctCount)
                                    || ProbablyMeasureTokens.Any(t => column.Name.Display.Value.Contains(t, StringComparison.InvariantCultureIgnoreCase)),
                    stringDataType   => false,
                    dateTimeDataType => false,
                    numericDataType  => true,
                    binaryDataType   => false,
                    booleanDataType  => false,
                    dateDataType     => false,
                    picklist         => false
                );
        }

        private string GetMeasureFormatForDataType(IColumn column)
        {
            return dataTypeMeasureFormatStringJudge.DefaultMeasureFormatString(column.DataType);
        }
    }
}
