namespace GarmeFen.Portal.OptionItemTypes.ClientComboBox;

// Marker name of a client-side combo box's items.

internal class ComboBoxItem;
