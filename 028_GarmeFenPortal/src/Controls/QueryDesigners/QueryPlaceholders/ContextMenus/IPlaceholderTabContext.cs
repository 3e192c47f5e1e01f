/*
 * Supplies the option items for a placeholder tab context as a sequence of PelvazoOptionItemBase.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;

public interface IPlaceholderTabContext
{
	IEnumerable<PelvazoOptionItemBase> GetOptions();
}
