using Autofac.AttributeExtensions;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Time;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Judges the installed licence against the running installation.
    /// </summary>
    public interface ICurrentLicenseEvaluator
    {
        bool IsLicensed();

        bool IsInGrace();
    }

    /// <summary>
    /// Evaluates whatever licence the store holds now; with none installed the store gives the null
    /// licence, which is neither licensed nor in grace. Each check is recorded in the licence
    /// reports, whose unlicensed days the grace period counts.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICurrentLicenseEvaluator) })]
    public class CurrentLicenseEvaluator : ICurrentLicenseEvaluator
    {
        private readonly ILicenseStore _licenseStore;
        private readonly IAccessPoint _accessPoint;
        private readonly ILicenseValidator _licenseValidator;
        private readonly ILicenseReportRepository _licenseReportRepository;
        private readonly IClock _clock;

        public CurrentLicenseEvaluator(ILicenseStore licenseStore, IAccessPoint accessPoint, ILicenseValidator licenseValidator,
            ILicenseReportRepository licenseReportRepository, IClock clock)
        {
            _licenseReportRepository = licenseReportRepository;
            _clock = clock;
            _licenseStore = licenseStore;
            _accessPoint = accessPoint;
            _licenseValidator = licenseValidator;
        }

        /// <summary>
        /// The portal's evaluator, set at start once the container is built.
        /// </summary>
        public static ICurrentLicenseEvaluator Instance { get; set; }

        public bool IsLicensed()
        {
            var isLicensed = _licenseValidator.IsLicensed(_licenseStore.GetLicense(), _accessPoint);
            _licenseReportRepository.Add(new LicenseReportRecord { Timestamp = new System.DateTimeOffset(_clock.UtcNow.Ticks, System.TimeSpan.Zero), IsLicensed = isLicensed });
            return isLicensed;
        }

        public bool IsInGrace() => _licenseValidator.InGracePeriod(_licenseStore.GetLicense());
    }
}
