/*
 * Groups a pipeline's dimension, column, measure-group and tabular analytics. Every member except
 * PrimaryKeyColumnReference starts as a new object or empty list, so only that member is null
 * after construction.
 */
namespace ObmeDor.SerializationModel;

public class SPipelineAnalytics
{
    public SDimensionAnalytics DimensionAnalytics { get; set; } = new SDimensionAnalytics();

    public IList<SColumnAnalytics> ColumnAnalytics { get; set; } = new List<SColumnAnalytics>();

    public SMeasureGroupAnalytics MeasureGroupAnalytics { get; set; } = new SMeasureGroupAnalytics();

    public SColumnReference? PrimaryKeyColumnReference { get; set; }
    
    public IList<STabularAnalytics> TabularAnalytics { get; set; } = new List<STabularAnalytics>();
}
