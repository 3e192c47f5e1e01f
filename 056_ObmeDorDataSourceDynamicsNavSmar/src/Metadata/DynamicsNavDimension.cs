/*
 * Immutable dimension metadata that pairs a typed dimension code with its display name, set once
 * at construction.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Metadata
{
    public class DynamicsNavDimension : IDynamicsNavDimension
    {
        public DynamicsNavDimension(DynamicsNavDimensionCode dimensionCode, string dimensionName)
        {
            Code = dimensionCode;
            Name = dimensionName;
        }

        public DynamicsNavDimensionCode Code { get; }
        public string Name { get; }
    }
}
