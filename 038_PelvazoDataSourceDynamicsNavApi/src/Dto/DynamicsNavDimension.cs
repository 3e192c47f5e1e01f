/*
 * Immutable pair of a dimension's code and name, both set once by the constructor.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api.Dto
{
    public class DynamicsNavDimension
    {
        public DynamicsNavDimension(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; }
        public string Name { get; }
    }
}
