using System;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    /// <summary>
    /// Every implementation is registered, so several checkers can take part in deciding whether a
    /// type is allowed.
    /// </summary>
    [RegisterAllImplementations]
    public interface ICommandTypeChecker
    {
        /// <summary>
        /// Whether the client is allowed to command a given Type
        /// </summary>
        bool AllowType(Type type);
    }
}
