/*
 * Supplies the names a solution deployment uses, building each one from a settings value on every
 * read. The model, solution and solution folder names are returned as localizable strings, and the
 * database name is prefixed with the organization's name. DeploySolution passes this provider to
 * the upgrade run.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Controllers.SolutionUpgrade;

namespace ObmeDor.UI.SolutionDeployment
{
    /// <summary>
    /// Adds no members; DeploySolution depends on this type rather than on ISolutionNamesProvider
    /// directly.
    /// </summary>
    public interface IFromSettingsSolutionNamesProvider : ISolutionNamesProvider
    {
    }

    public class FromSettingsSolutionNamesProvider : IFromSettingsSolutionNamesProvider
    {
        private readonly IOrganization _organization;
        private readonly ModelNameSetting _modelNameSetting;
        private readonly DatabaseNameSetting _databaseNameSetting;
        private readonly DataSourceNameSetting _dataSourceNameSetting;
        private readonly SolutionFolderNameSetting _solutionFolderNameSetting;

        public FromSettingsSolutionNamesProvider(
            IOrganization organization,
            ModelNameSetting modelNameSetting,
            DatabaseNameSetting databaseNameSetting,
            DataSourceNameSetting dataSourceNameSetting,
            SolutionFolderNameSetting solutionFolderNameSetting)
        {
            this._organization = organization;
            this._modelNameSetting = modelNameSetting;
            this._databaseNameSetting = databaseNameSetting;
            this._dataSourceNameSetting = dataSourceNameSetting;
            this._solutionFolderNameSetting = solutionFolderNameSetting;
        }

        public LocalizableString ModelName => new LocalizableString(this._modelNameSetting.Value);
        /// <summary>
        /// Joins the organization name and the database setting with an underscore: for example
        /// "North" and "Sales" give "North_Sales".
        /// </summary>
        public DatabaseName DatabaseName => new DatabaseName($"{this._organization.Name.Value}_{this._databaseNameSetting.Value}");
        /// <summary>
        /// The solution name is taken from the data source name setting, because no separate
        /// solution name setting exists.
        /// </summary>
        public LocalizableString SolutionName => new LocalizableString(this._dataSourceNameSetting.Value);
        public LocalizableString SolutionFolderName => new LocalizableString(this._solutionFolderNameSetting.Value);
    }
}
