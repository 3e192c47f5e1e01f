/*
 * Describes a lookup: the relationship to follow, the source column, and a target whose Type marks
 * it as a plain column or a name column, with name parts, caption parts and value columns.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SourceLookup
    {
        public SourceRelationship Relationship { get; set; }
        public string SourceColumnName { get; set; }
        public SourceLookupTarget TargetColumn { get; set; }
    }

    public class SourceLookupTarget
    {
        public LookupTargetType Type { get; set; }
        public System.Collections.Generic.IEnumerable<NamePart> NameParts { get; set; }
        public System.Collections.Generic.IEnumerable<NamePart> CaptionParts { get; set; }
        public System.Collections.Generic.IEnumerable<string> ValueColumnNames { get; set; }
    }

    /// <summary>
    /// One piece of a name or caption, tagged by NamePartType.
    /// </summary>
    public class NamePart
    {
        public string Value { get; set; }
        public NamePartType Type { get; set; }
    }
}
