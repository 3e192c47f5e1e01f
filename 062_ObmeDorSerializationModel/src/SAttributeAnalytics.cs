/*
 * Analytics settings for a column used as an attribute, plus two small pair types used in its
 * lists. SAttributeAnalytics refers to other columns through SColumnReference for its name,
 * ordering, extra keys and owner. Its three list properties start empty, while its single
 * references start null. SCaptionColumn pairs a locale id with a column name, and
 * SLinkFormatAttribute pairs a token name with a column reference. Both pair types set every field
 * in their constructor but keep public setters.
 */
namespace ObmeDor.SerializationModel
{
	public class SAttributeAnalytics
	{
		public IList<SCaptionColumn> CaptionColumns { get; set; } = new List<SCaptionColumn>();
		public SColumnReference NameColumn { get; set; }
		public SAttributeType AttributeType { get; set; }
		public SAttributeDisplayType AttributeDisplayType { get; set; }
		public bool Enabled { get; set; }
		public SOrderBy OrderBy { get; set; }
		public SColumnReference OrderByAttribute { get; set; }
		public IList<SColumnReference> AdditionalKeyColumns { get; set; } = new List<SColumnReference>();
		public SColumnReference PropertyOf { get; set; }
		public string LinkTemplate { get; set; }
		public string CustomLinkTemplate { get; set; }
		public IList<SLinkFormatAttribute> LinkFormatAttributes { get; set; } = new List<SLinkFormatAttribute>();
	}

	public class SCaptionColumn
	{
		public SCaptionColumn(int lcid, string columnName)
		{
			Lcid = lcid;
			ColumnName = columnName;
		}

		public int Lcid { get; set; }
		public string ColumnName { get; set; }
	}

	public class SLinkFormatAttribute
	{
		public SLinkFormatAttribute(string tokenName, SColumnReference columnReference)
		{
			TokenName = tokenName;
			ColumnReference = columnReference;
		}

		public string TokenName { get; set; }
		public SColumnReference ColumnReference { get; set; }
	}
}
