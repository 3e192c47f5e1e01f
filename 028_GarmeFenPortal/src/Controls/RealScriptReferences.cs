/*
 * Callback that yields ScriptReference items from System.Web.UI.
 */
using System.Collections.Generic;
using System.Web.UI;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
	public delegate IEnumerable<ScriptReference> RealScriptReferences();
}
