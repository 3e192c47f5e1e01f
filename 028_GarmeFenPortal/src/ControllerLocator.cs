using Autofac.AttributeExtensions;

namespace GarmeFen.Portal;

/// <summary>
/// The container's controller locator for code the container doesn't build; Global sets <see cref="Instance"/> at
/// start. Nothing in the tree asks it for more than the instance yet.
/// </summary>
[SingleInstance]
public class ControllerLocator
{
    public static ControllerLocator Instance { get; set; }
}
