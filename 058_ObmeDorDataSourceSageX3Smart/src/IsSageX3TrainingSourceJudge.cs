/*
 * Decides whether the injected configured data source is the SageX3 training source by comparing
 * its package id with the training package id, with a new instance per dependency.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// Is source training data judgement.
    /// </summary>
    [InstancePerDependency]
    public class IsSageX3TrainingSourceJudge : IIsSageX3TrainingSourceJudge
    {
        IConfiguredDataSource _dataSource;

        public IsSageX3TrainingSourceJudge(IConfiguredDataSource dataSource)
        {
            _dataSource = dataSource;
        }
        public bool IsTrainingSource()
        {
            // Only an exact match of the package id returns true; any other package id returns
            // false.
            return _dataSource.PackageId == SageX3Packages.DataHubTrainingPackageId;
        }
    }
}
