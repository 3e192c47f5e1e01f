/*
 * Gets a PlaceholderHelper for a state pocket key and checks whether that pocket has been
 * initialized.
 */
namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;

public interface IPlaceholderHelperProvider
{
	PlaceholderHelper ForStatePocket(string statePocketKey);

	bool StatePocketHasBeenInitialized(string statePocketKey);
}
