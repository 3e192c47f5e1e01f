/*
 * Fills a timed activity record with the current request's id and its path relative to the
 * application, and leaves both untouched when no request is available.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.ActivityLogging
{
  [SingleInstance(As = new[] { typeof(IActivityLogInfoSetter) })]
  public class ActivityLogRequestSetter : IActivityLogInfoSetter
  {
    private readonly IRequestContext requestContext;

    public ActivityLogRequestSetter(IRequestContext requestContext)
    {
      this.requestContext = requestContext;
    }

    public void Set(TimedActivityRecord record)
    {
      if (requestContext.IsAvailable)
      {
        var request = requestContext.Request;
        record.Request = request.Id;
        // Strips the application path prefix, so Path "/app/reports/1" with ApplicationPath "/app"
        // gives "/reports/1".
        record.RequestPath = request.Path.Remove(0, request.ApplicationPath.Length);
      }
    }
  }
}
