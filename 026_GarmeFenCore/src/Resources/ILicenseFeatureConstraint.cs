/*
 * License feature requirement; Accept takes a visitor and returns the visitor's T.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public interface ILicenseFeatureConstraint
    {
        IEnumerable<string> LicenseFeatures { get; }
        
        T Accept<T>(ILicenseFeatureConstraintVisitor<T> visitor);
    }
}
