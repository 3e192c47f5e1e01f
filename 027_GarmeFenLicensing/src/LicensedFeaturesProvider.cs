using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Exceptions;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// The features the installed licence grants.
    /// </summary>
    public interface ILicensedFeaturesProvider
    {
        bool IsLicensed(string feature);

        /// <summary>
        /// Whether every feature the action requires (its [LicensedFeature]) is licensed; an action
        /// without one requires none.
        /// </summary>
        bool IsLicensed(Enum featureEnum);

        /// <summary>
        /// Throws when a feature the action requires is not licensed.
        /// </summary>
        void EnsureIsLicensed(Enum featureEnum);

        IEnumerable<string> LicensedFeatures { get; }
    }

    /// <summary>
    /// Reads the features from the licence in the store; a licence that is neither valid nor in
    /// grace grants none.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILicensedFeaturesProvider) })]
    public class LicensedFeaturesProvider : ILicensedFeaturesProvider
    {
        private readonly ILicenseStore _licenseStore;
        private readonly ICurrentLicenseEvaluator _currentLicenseEvaluator;

        public LicensedFeaturesProvider(ILicenseStore licenseStore, ICurrentLicenseEvaluator currentLicenseEvaluator)
        {
            _licenseStore = licenseStore;
            _currentLicenseEvaluator = currentLicenseEvaluator;
        }

        /// <summary>
        /// The portal's provider, set at start once the container is built.
        /// </summary>
        public static ILicensedFeaturesProvider Instance { get; set; }

        public IEnumerable<string> LicensedFeatures =>
            _currentLicenseEvaluator.IsLicensed() || _currentLicenseEvaluator.IsInGrace()
                ? _licenseStore.GetLicense().PermittedFeatures.Distinct(StringComparer.OrdinalIgnoreCase).ToList()
                : new List<string>();

        public bool IsLicensed(string feature)
        {
            return LicensedFeatures.Contains(feature, StringComparer.OrdinalIgnoreCase);
        }

        public bool IsLicensed(Enum featureEnum)
        {
            return UnlicensedFeatures(featureEnum).Count == 0;
        }

        public void EnsureIsLicensed(Enum featureEnum)
        {
            var unlicensedFeatures = UnlicensedFeatures(featureEnum);
            if (unlicensedFeatures.Count > 0)
            {
                throw new LocalizedException("The following licensed feature(s) are missing: " + string.Join(", ", unlicensedFeatures),
                    string.Format(LicensingText.Error_UnlicensedFeatures, string.Join(", ", unlicensedFeatures)));
            }
        }

        private List<string> UnlicensedFeatures(Enum featureEnum)
        {
            var licensed = LicensedFeatures.ToList();
            return RequiredFeatures(featureEnum).Where(feature => !licensed.Contains(feature, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// The member's own attribute wins over its enum type's; one without a feature name
        /// requires the action itself, named "EnumType.Member".
        /// </summary>
        private static IEnumerable<string> RequiredFeatures(Enum featureEnum)
        {
            var type = featureEnum.GetType();
            var field = type.GetField(featureEnum.ToString(), BindingFlags.Public | BindingFlags.Static);
            var attribute = field?.GetCustomAttributes<LicensedFeatureAttribute>().FirstOrDefault()
                            ?? type.GetCustomAttributes<LicensedFeatureAttribute>().FirstOrDefault();
            if (attribute == null)
                return Enumerable.Empty<string>();

            return new[] { attribute.Feature ?? type.Name + "." + featureEnum };
        }
    }

    /// <summary>
    /// Marks an action (enum member or whole enum) as needing a licensed feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Class, Inherited = true)]
    public class LicensedFeatureAttribute : Attribute
    {
        private readonly string _feature;

        public LicensedFeatureAttribute()
        {
        }

        public LicensedFeatureAttribute(string feature)
        {
            _feature = feature;
        }

        /// <summary>
        /// Null means the action itself is the feature.
        /// </summary>
        public virtual string Feature => _feature;
    }
}
