/*
 * Leaf license-feature constraint that holds a list of feature names. It dispatches itself to a
 * visitor and compares by value through a hash of its features.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
    public class LicenseFeatureConstraint: ILicenseFeatureConstraint
    {
        /// <summary>
        /// The parameterless constructor keeps this empty default, which gives a hash of 0.
        /// </summary>
        public IEnumerable<string> LicenseFeatures { get; } = Enumerable.Empty<string>();

        public LicenseFeatureConstraint()
        {
        }

        public LicenseFeatureConstraint(params string[] licenseFeatures)
            : this((IEnumerable<string>) licenseFeatures)
        {
        }

        public LicenseFeatureConstraint(IEnumerable<string> licenseFeatures)
        {
            LicenseFeatures = licenseFeatures;
        }

        public T Accept<T>(ILicenseFeatureConstraintVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override bool Equals(object obj)
        {
            if(obj is null) return false;
            if(ReferenceEquals(this, obj)) return true;
            if(obj.GetType() != GetType()) return false;
            return Equals((LicenseFeatureConstraint) obj);
        }

        protected bool Equals(LicenseFeatureConstraint other)
        {
            // Equality is decided by comparing hash codes alone.
            return GetHashCode() == other.GetHashCode();
        }

        /// <summary>
        /// The fold depends on order: features a then b give (19*31 + h(a))*31 + h(b), and b then a
        /// usually give a different value. An empty list returns 0, not 19, and group hashes read 0
        /// as contributing nothing.
        /// </summary>
        public override int GetHashCode()
        {
            if(LicenseFeatures.None()) return 0;
            unchecked
            {
                var hashCode = 19;
                foreach(var licenseFeature in LicenseFeatures)
                    hashCode = (hashCode*31) + licenseFeature.GetHashCode();   
                return hashCode;
            }
            
        }
    }
}
