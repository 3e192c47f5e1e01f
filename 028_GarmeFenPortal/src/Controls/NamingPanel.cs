/*
 * Panel that is also a naming container, so its children's IDs are scoped under its own.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls;

internal class NamingPanel : Panel, INamingContainer
{
}
