using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata
{
    /// <summary>
    /// A Business Central dimension code. Comparisons and equality ignore case.
    /// </summary>
    public class DynamicsBcCloudDimensionCode : CaseInsensitiveTypedString
    {
        public DynamicsBcCloudDimensionCode(string value) : base(value)
        {
        }
    }
}
