/*
 * Client event with no payload; its type alone carries the message.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class ShowPersonalFoldersChanged : IClientEvent
    {
    }
}
