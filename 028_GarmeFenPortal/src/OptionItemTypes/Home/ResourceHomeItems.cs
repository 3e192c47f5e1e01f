namespace GarmeFen.Portal.OptionItemTypes.Home;

// Marker names of a resource's Home tab items (ResourceOptionProvider builds them; the container's
// option provider maps ApplyTheme and ApplyColor to its handlers).

internal class ApplyColor;

internal class ApplyTheme;

internal class ConsumerViewLink;

internal class Share;

internal class ShareDropDown;
