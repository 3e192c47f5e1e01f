/*
 * Enumerates where an option item's event handler runs. Invalid is member zero, so an unset value
 * reads as Invalid.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.UI.OptionItems
{
    [Serializable]
    [JavaScriptEnum("Pelvazo.RibbonItems")]
    public enum EventHandlerLocation
    {
        Invalid,
        None,
        Client,
        Server,
        Command,
        ClientThenServer
    }
}
