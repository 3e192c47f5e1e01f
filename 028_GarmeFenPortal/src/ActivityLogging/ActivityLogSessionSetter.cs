/*
 * Copies the current session id onto a timed activity record when a session id exists.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.ActivityLogging
{
  [SingleInstance(As = new[] { typeof(IActivityLogInfoSetter) })]
  public class ActivityLogSessionSetter : IActivityLogInfoSetter
  {
    private readonly ISessionContext sessionContext;

    public ActivityLogSessionSetter(ISessionContext sessionContext)
    {
      this.sessionContext = sessionContext;
    }

    public void Set(TimedActivityRecord record)
    {
      var id = sessionContext.SessionId;
      // A null id leaves any Session value already on the record as it was.
      if (id != null)
      {
        record.Session = id;
      }
    }
  }
}
