namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata
{
    /// <summary>
    /// A Business Central dimension, identified by its code; its name may be shared with others.
    /// </summary>
    public class DynamicsBcCloudDimension
    {
        public DynamicsBcCloudDimension(DynamicsBcCloudDimensionCode code, string name)
        {
            Code = code;
            Name = name;
        }

        public DynamicsBcCloudDimensionCode Code { get; }
        public string Name { get; }
    }
}
