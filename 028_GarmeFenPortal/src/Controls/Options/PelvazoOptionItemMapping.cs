using System;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Ties an option item type (the item's Name) to the handler that runs when the item is
    /// clicked (postback or controller event).
    /// </summary>
    public class PelvazoOptionItemMapping
    {
        public PelvazoOptionItemMapping(Type name, EventHandler<OptionItemEventArgs> handler)
        {
            Name = name;
            Handler = handler;
        }

        public Type Name { get; }

        public EventHandler<OptionItemEventArgs> Handler { get; }
    }
}
