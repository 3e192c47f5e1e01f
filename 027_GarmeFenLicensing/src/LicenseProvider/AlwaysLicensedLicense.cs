using System.Collections.Generic;
using System.Linq;
using NodaTime;
using GalveDor.Core.Licensing;
using GalveDor.Core.Licensing.New;

namespace GarmeFen.Licensing.LicenseProvider
{
    /// <summary>
    /// The wrapper the validators and renderers pass without checks. Nothing in the product
    /// creates one: its constructor is private and no instance is exposed, so an installation
    /// always runs on a loaded licence or the null licence.
    /// </summary>
    public sealed class AlwaysLicensedLicense : ILicenseWrapper
    {
        private AlwaysLicensedLicense()
        {
        }

        public IGracePeriod GracePeriod => NoGracePeriod.Instance;
        public bool HasCriticalFailure => false;
        public string FailureReason => string.Empty;
        public string Hash => string.Empty;
        public IEnumerable<string> PermittedFeatures => Enumerable.Empty<string>();
        public IEnumerable<string> PermittedDataSources => Enumerable.Empty<string>();
        public IEnumerable<string> PermittedSolutions => Enumerable.Empty<string>();
        public IDictionary<string, IEnumerable<string>> PermittedSolutionModules => new Dictionary<string, IEnumerable<string>>();
        public IEnumerable<string> VisibleContentLicenseGroups => Enumerable.Empty<string>();
        public int? DataSourcesCount => null;
        public int? UserCount => null;
        public int? ViewerCount => null;
        public int? DesignersCount => null;
        public int? ConsumersCount => null;
        public int? PartnersCount => null;
        public int? WarehouseSizeMb => null;
        public int? ProcessingTimeHours => null;
        public IEnumerable<string> EmailsExcludedFromUserCount => Enumerable.Empty<string>();
        public string ServerNamesRegex => null;
        public string SandboxServerNamesRegex => null;
        public PublisherInfo Publisher => null;
        public LocalDate? ExpiryDate => null;
        public IEnumerable<string> PartnerEmailDomains => Enumerable.Empty<string>();
        public EnableEditingSolution EnableEditingSolution => EnableEditingSolution.None;
        public bool NewLicenseFormat => true;
    }
}
