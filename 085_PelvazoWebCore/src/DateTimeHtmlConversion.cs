/*
 * Renders a DateTime as an HTML time element with an ISO datetime attribute, the given format, and
 * sortable text.
 */
using Newtonsoft.Json;

namespace Pelvazo.Web.Core {
	public static class DateTimeHtmlConversion {
		public static string DateTimeHtml(this System.DateTime time, DateTimeFormat format) =>
			$"<time datetime={JsonConvert.ToString((System.DateTimeOffset)time, DateFormatHandling.IsoDateFormat)} format=\"{format}\">{time:u}</time>";
	}
}
