/*
 * Tells apart the two kinds of extracted resource: named sets and calculated members.
 */
namespace Pelvazo.Olap.Query.ResourceExtraction
{
	public enum ExtractionResourceType
	{
		NamedSet,
		CalculatedMember,
	}
}
