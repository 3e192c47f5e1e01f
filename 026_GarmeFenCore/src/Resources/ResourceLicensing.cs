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
    }
}
