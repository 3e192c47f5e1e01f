/*
 * Three display sizes for an option item; Big is the default value.
 */
namespace Pelvazo.UI.OptionItems
{
    public enum OptionItemSize
    {
		Big,
		Small,
		VerySmall,
	}
}
