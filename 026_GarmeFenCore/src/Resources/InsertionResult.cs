using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Exposed as a TypeScript enum, so renaming or reordering members changes the client side.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum InsertionResult
    {
        Successful, //No errors or intermidiate states
        SuccessfulWithExcludedResources, //No errors but some resources were excluded due to nesting logic
        DestinationIsSystemContent,
        DestinationIsReadOnlyContent,
        /// <summary>
        /// ResourcesExistWithSameName is a failure that reports a name clash at the destination.
        /// </summary>
        ResourcesExistWithSameName,
        DestinationDescendantOfSource,
        NoRequiredPermissions,
        ResourcesCannotBePasted,
        DestinationDoesNotExist,
    }
}
