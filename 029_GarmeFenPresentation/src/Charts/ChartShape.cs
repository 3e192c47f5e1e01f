/*
 * Names a shape resource and the two property names used to match chart members against it.
 */
#nullable disable
namespace GarmeFen.Presentation.Charts
{
    using System;

	public class ChartShape
	{
		public Guid ResourceId { get; set; }
		public string KeyProperty { get; set; }
		public string LocationProperty { get; set; }
        public bool IsAutoMapped { get; set; }
	}
}
