/*
 * Stamps each timed activity record with the name of the machine running the web server.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.ActivityLogging
{
  [SingleInstance(As = new[] { typeof(IActivityLogInfoSetter) })]
  public class ActivityLogMachineSetter : IActivityLogInfoSetter
  {
    public void Set(TimedActivityRecord record)
    {
      record.WebServerName = System.Environment.MachineName;
    }
  }
}
