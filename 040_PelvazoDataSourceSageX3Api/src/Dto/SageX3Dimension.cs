/*
 * An immutable pair of a dimension name and code, stored exactly as passed, with no checks.
 */
namespace Pelvazo.DataSource.SageX3.Api.Dto
{
    public class SageX3Dimension
    {
        public SageX3Dimension(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; }
        
        public string Code { get; }
    }
}
