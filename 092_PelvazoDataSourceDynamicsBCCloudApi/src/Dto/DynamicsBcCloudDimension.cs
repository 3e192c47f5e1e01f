/*
 * Immutable pair of a dimension's code and name, as GetDimensions returns them.
 */
namespace Pelvazo.DataSource.DynamicsBCCloud.Api.Dto
{
    public class DynamicsBcCloudDimension
    {
        public DynamicsBcCloudDimension(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; }
        public string Name { get; }
    }
}
