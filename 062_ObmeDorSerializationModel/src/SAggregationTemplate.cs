/*
 * Three templates with implicit values 0 to 2, where Default is also the zero value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SAggregationTemplate
    {
        Default,
        IgnoreDuplicates,
        SummarizeDuplicates
    }
}
