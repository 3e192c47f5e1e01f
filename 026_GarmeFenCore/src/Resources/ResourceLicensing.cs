namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Whether the licence covers a resource: the licensed features its type requires must all be licensed.
    /// </summary>
    public static class ResourceLicensing
    {
        public static bool LicensedToView(ResourceProperties properties)
        {
            var typeInfo = ResourceTypeManager.GetTypeInfo(properties.ResourceType);
            return typeInfo == null
                   || typeInfo.PermissionRequirements.RequiredLicensedFeatures.Accept(new EvaluateLicenseFeatureConstraintVisitor(GarmeFen.Licensing.LicensedFeaturesProvider.Instance));
        }

        /// <summary>
        /// The licensed features the resource's type requires and the licence lacks (none when it is licensed to view).
        /// </summary>
        public static ILicenseFeatureConstraint MissingLicensedFeatures(ResourceProperties properties)
        {
            var typeInfo = ResourceTypeManager.GetTypeInfo(properties.ResourceType);
            return typeInfo == null
                ? new GarmeFen.Core.Security.LicenseFeatureConstraint()
                : typeInfo.PermissionRequirements.RequiredLicensedFeatures.Accept(new MissingLicenseFeaturesVisitor(GarmeFen.Licensing.LicensedFeaturesProvider.Instance));
        }
    }
}
