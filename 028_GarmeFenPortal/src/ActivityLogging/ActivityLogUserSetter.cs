/*
 * Writes the current user's display id into a timed activity record's UserName.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.ActivityLogging
{
  public class ActivityLogUserSetter : IActivityLogInfoSetter
  {
    private readonly IUserProvider user;

    public ActivityLogUserSetter(IUserProvider user)
    {
      this.user = user;
    }

    public void Set(TimedActivityRecord record)
    {
      // user.User must be a SecurityPrincipal, otherwise the cast throws.
      record.UserName = ((SecurityPrincipal)user.User).DisplayId;
    }
  }
}
