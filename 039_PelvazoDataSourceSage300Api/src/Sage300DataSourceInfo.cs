namespace Pelvazo.DataSource.Sage300.Api
{
    /// <summary>
    ///     Information about this datasource.
    /// </summary>
    public class Sage300DataSourceInfo
    {
        /// <summary>
        ///     The selected companies as an array of strings.
        /// </summary>
        public const string SelectedCompanies = "SelectedCompanies";

        /// <summary>
        ///     The Nuget package id.
        /// </summary>
        public const string PackageId = "Pelvazo.DataSource.Sage300";

        /// <summary>
        ///     The friendly name of the datasource.
        /// </summary>
        public const string FriendlyName = "Sage 300";
    }
}
