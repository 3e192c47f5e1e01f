/*
 * Identifies a package by id and version, both free-form strings with no validation.
 */
namespace Pelvazo.DataGateway.Api
{
    public class PackageName
    {
        public string Id { get; set; }

        public string Version { get; set; }
    }
}
