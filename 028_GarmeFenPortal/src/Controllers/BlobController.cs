/*
 * Returns the injected blob's binary data as a file result typed with the blob's MIME type, over
 * GET with read-only session state, from an action marked to start a new view state.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[SessionState(SessionStateBehavior.ReadOnly)]
	[ResourceController]
	public class BlobController : Controller
	{
		private readonly Blob _blob;

		public BlobController(Blob blob)
		{
			_blob = blob;
		}

		[HttpGet]
		[CreateNewViewState]
		[PelvazoRoute(LowLogLevel = true, AllowViewer = true, OrganizationRoute = true)]
		public ActionResult Data()
		{
			return File(_blob.BinaryData, _blob.MimeType);
		}
	}
}
