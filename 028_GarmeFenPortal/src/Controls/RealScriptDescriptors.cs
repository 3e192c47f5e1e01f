/*
 * Callback that yields ScriptDescriptor items from System.Web.UI.
 */
using System.Collections.Generic;
using System.Web.UI;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Controls
{
	public delegate IEnumerable<ScriptDescriptor> RealScriptDescriptors();
}
