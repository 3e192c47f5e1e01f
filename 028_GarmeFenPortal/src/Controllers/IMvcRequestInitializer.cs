/*
 * Takes a diagnostics configuration and returns the MVC ActionResult produced by request
 * initialization.
 */
using System.Web.Mvc;
using GarmeFen.Portal.Pages.Diagnostics;

namespace GarmeFen.Portal.Controllers
{
	public interface IMvcRequestInitializer
	{
		ActionResult Initialize(DiagnosticsConfig diagnostics);
	}
}
