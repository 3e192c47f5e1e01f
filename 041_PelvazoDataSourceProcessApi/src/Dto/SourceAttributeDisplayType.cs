/*
 * Display forms a SourceAttribute can take.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public enum SourceAttributeDisplayType { Attribute, Level, Hierarchy, MemberProperty, ParentChildHierarchy }
}
