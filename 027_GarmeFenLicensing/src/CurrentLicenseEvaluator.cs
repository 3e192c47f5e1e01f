using Autofac.AttributeExtensions;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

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
    /// licence, which is neither licensed nor in grace.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICurrentLicenseEvaluator) })]
    public class CurrentLicenseEvaluator : ICurrentLicenseEvaluator
    {
        private readonly ILicenseStore _licenseStore;
        private readonly IAccessPoint _accessPoint;
        private readonly ILicenseValidator _licenseValidator;

        public CurrentLicenseEvaluator(ILicenseStore licenseStore, IAccessPoint accessPoint, ILicenseValidator licenseValidator)
        {
            _licenseStore = licenseStore;
            _accessPoint = accessPoint;
            _licenseValidator = licenseValidator;
        }

        /// <summary>
        /// The portal's evaluator, set at start once the container is built.
        /// </summary>
        public static ICurrentLicenseEvaluator Instance { get; set; }

        public bool IsLicensed() => _licenseValidator.IsLicensed(_licenseStore.GetLicense(), _accessPoint);

        public bool IsInGrace() => _licenseValidator.InGracePeriod(_licenseStore.GetLicense());
    }
}
