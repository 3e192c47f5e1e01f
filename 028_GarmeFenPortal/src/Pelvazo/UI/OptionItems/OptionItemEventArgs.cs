/*
 * Event data carrying the option item that an event concerns.
 */
namespace Pelvazo.UI.OptionItems
{
    public class OptionItemEventArgs : EventArgs
    {
        public PelvazoOptionItemBase Item { get; set; } = null!;
    }
}
