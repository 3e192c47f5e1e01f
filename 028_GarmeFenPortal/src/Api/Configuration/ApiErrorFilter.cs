using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web;
using System.Web.Http;
using System.Web.Http.Filters;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Owin;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Api.Configuration;

[SingleInstance(AsImplementedInterfaces = false)]
class ApiErrorFilter : ExceptionFilterAttribute {

	private readonly IErrorReporting errorReporting;
	private readonly ILogger         log;

	public ApiErrorFilter(IErrorReporting errorReporting, ILogger log) {
		this.errorReporting = errorReporting;
		this.log            = log;
	}

	public override void OnException(HttpActionExecutedContext context) {
		// The reportable error decides the log level and help link, and may differ from the raw
		// exception.
		var e = errorReporting.GetReportableError(context.Exception);
		log.Write(e.Level, e.Exception, "Error in Web API request: {ExceptionMessage}", e.Exception.Message);

		//don't bother sending HttpResponseExceptions as we don't control the formatting of the output at this stage
		if (e.Exception is HttpResponseException or HttpException) return;

		//this is not 100%... we could still leak arbitrary data if they type some gibberish into the request e.g. ".."
		//for that, we'd need to restrict the characters permitted in the IDs, but doesn't seem to be worth the effort
		var message       = (e.Exception as LocalizedException)?.AdvancedErrorMessage ?? UserControlText.Message_UnexpectedError;
		// Only a localized message is shown; any other exception gets the generic unexpected-error
		// text so internal details are not returned.
		var responseError = new ApiError(message, e.HelpUrl);

		// Every handled error becomes a 500 with an ApiError body serialized using the API JSON
		// settings.
		context.Response = new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError) {
			Content = new ObjectContent<ApiError>(
				value: responseError,
				formatter: new JsonMediaTypeFormatter {
					SerializerSettings = ApiJsonSettings.Api
				}
			)
		};
	}

}
