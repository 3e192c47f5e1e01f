using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    /// <summary>
    /// Whether a database's stored product version (e.g. "9.0.7575.0") can be used by this build: older than
    /// the minimum supported version is too old to upgrade, newer than this build is too new (the portal would
    /// need upgrading first). A version that can't be read is neither. The same rules the start applies
    /// (ApplicationInitializer) for the database it is configured with.
    /// </summary>
    public interface IDatabaseVersionChecker
    {
        bool DatabaseIsTooOld(string productVersion);
        bool DatabaseIsTooNew(string productVersion);
    }

    [SingleInstance(As = new[] { typeof(IDatabaseVersionChecker) })]
    public class DatabaseVersionChecker : IDatabaseVersionChecker
    {
        private readonly IProductInformation _productInformation;

        public DatabaseVersionChecker(IProductInformation productInformation)
        {
            _productInformation = productInformation;
        }

        public bool DatabaseIsTooOld(string productVersion)
            => Version.TryParse(productVersion, out var version) && version < _productInformation.MinimumSupportedVersion;

        public bool DatabaseIsTooNew(string productVersion)
            => Version.TryParse(productVersion, out var version) && version > _productInformation.BuildVersionNumber;
    }
}
