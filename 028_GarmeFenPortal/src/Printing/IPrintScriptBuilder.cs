/*
 * Builds one script string from a set of print script bundle flags and client object builders.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Printing
{
    public interface IPrintScriptBuilder
	{
		string BuildScript(PrintScriptBundles scripts, IEnumerable<IClientObjectBuilder> clientObjectBuilders);
	}
}
