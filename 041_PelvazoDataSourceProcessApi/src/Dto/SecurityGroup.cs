/*
 * Security group given by id, with name and group type strings.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SecurityGroup
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string GroupType { get; set; }
    }
}
