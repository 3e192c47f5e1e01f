/*
 * ProperModification is 0 and so the default. Four outcomes are listed in total.
 */
using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
	public enum QueryModificationResult
	{
		ProperModification,
		ProperModificationDontReRender,
		NoModification,
		InvalidModification
	}
}
