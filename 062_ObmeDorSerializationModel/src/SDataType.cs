/*
 * A data type: primitive kind and length, plus a time zone id, a referenced picklist type and a
 * referenced pipeline.
 */
namespace ObmeDor.SerializationModel
{
	public class SDataType
	{
		public SPrimitiveType PrimitiveType { get; set; }
		public int Length { get; set; }
		public string TimeZoneId { get; set; }
		public SPicklistType ReferencedType { get; set; }
		public SPipelineReference ReferencedPipeline { get; set; }
	}
}
