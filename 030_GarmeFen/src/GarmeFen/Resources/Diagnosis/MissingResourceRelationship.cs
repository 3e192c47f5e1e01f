/*
 * Names the relationship kinds that a missing-resource diagnosis can report.
 */
namespace GarmeFen.Resources.Diagnosis
{
    public enum MissingResourceRelationship
    {
        /// <summary>
        /// None is value zero, so an unset field of this type reads as None.
        /// </summary>
        None,
        DrillTarget,
        RichTextContent,
        ResourceTitleContent,
        ReportPackSectionHeaderContent,
        DashboardContent,
        ScorecardContent,
        ReportPackContent,
        PublicationRuleAttachment,
        PublicationRuleMessageContent,
        ConditionalEventKpi,
        ResourceChangedEventMonitoredResource,
    }
}
