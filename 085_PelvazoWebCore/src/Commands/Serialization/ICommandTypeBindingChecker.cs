using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    /// <summary>
    /// Every implementation is registered, so one binding check can come from several checkers.
    /// </summary>
    [RegisterAllImplementations]
    public interface ICommandTypeBindingChecker
    {
        /// <summary>
        /// Whether the client is allowed to bind to the Type with the given AssemblyName and TypeName
        /// </summary>
        bool AllowTypeToBind(string assemblyName, string typeName);
    }
}
