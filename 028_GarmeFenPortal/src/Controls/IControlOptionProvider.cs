/*
 * Answers whether it handles a postback action type, and handles an option item event.
 */
using System;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls;

public interface IControlOptionProvider
{
	bool HandlesPostbackAction(Type type);
	void HandlePostbackEvent(PelvazoOptionItemBase item);
}
