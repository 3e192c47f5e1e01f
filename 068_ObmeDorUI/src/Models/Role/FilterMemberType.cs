/*
 * Role filter member kinds: a single member or a named set.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Role
{
    [JavaScriptEnum(nameof(ObmeDor) + "." + nameof(UI) + "." + nameof(Role))]
    public enum FilterMemberType
    {
        Member = 0,
        NamedSet = 1,
    }
}
