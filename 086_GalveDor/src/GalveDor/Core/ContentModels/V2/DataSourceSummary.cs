/*
 * Names a primary data source package and lists compatible packages, empty by default.
 */
namespace GalveDor.Core.ContentModels.V2
{
    public class DataSourceSummary
    {
        public string PackageId;

        public string[] CompatibleDataSourcePackages = new string[0]; 
    }
}
