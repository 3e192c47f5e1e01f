/*
 * An HTTP 404 exception that falls back to a stock not-found message when none is given.
 */
using System.Web;

namespace Pelvazo.Web.Core {
	public class NotFoundException : HttpException {
		public NotFoundException(string message = null)
			: base(404, message ?? WebCoreText.Message_NotFound) { }
	}
}
