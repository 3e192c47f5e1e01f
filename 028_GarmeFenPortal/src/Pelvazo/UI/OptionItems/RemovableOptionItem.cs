using Pelvazo.Attributes;

namespace Pelvazo.UI.OptionItems
{
    /// <summary>
    /// A menu item the user may also remove (a dashboard cell's link, LinkResourcesOptionItemBuilder);
    /// the client tells it from a plain item by its ClientType.
    /// </summary>
    [Serializable]
    public class RemovableOptionItem : PelvazoOptionItemBase
    {
        [ForXmlSerializationOnly]
        public RemovableOptionItem()
        {
        }

        public RemovableOptionItem(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }
    }
}
