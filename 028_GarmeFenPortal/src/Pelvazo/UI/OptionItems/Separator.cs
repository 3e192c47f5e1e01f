/*
 * Separator entry with no event handling, whose Name is the portal's Separator type and whose size
 * is VerySmall.
 */
using GarmeFen.Portal;
using GarmeFen.Portal.OptionItemTypes;

namespace Pelvazo.UI.OptionItems
{
    [Serializable]
    public class Separator : PelvazoOptionItem
    {
        public Separator() : base(EventHandlerLocation.None)
        {
            Name = typeof(GarmeFen.Portal.OptionItemTypes.Separator);
            Size = OptionItemSize.VerySmall;
        }
    }
}
