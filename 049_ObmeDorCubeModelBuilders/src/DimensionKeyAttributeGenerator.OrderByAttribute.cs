using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.CubeModel;
using Pelvazo.Utilities;

namespace ObmeDor.CubeModelBuilders
{
	public partial class DimensionKeyAttributeGenerator
	{
		private abstract partial class KeyAttributeGenerator
		{
			/// <summary>
			/// The id of the attribute the key attribute is ordered by: the subclass's order-by column as an
			/// attribute id, or null when it names none (lite mode).
			/// </summary>
			private AttributeId GenerateOrderByAttributeId() =>
				GetOrderByColumn().Safe(c => _identifiersGenerator.GenerateAttributeId(c));
		}
	}
}
