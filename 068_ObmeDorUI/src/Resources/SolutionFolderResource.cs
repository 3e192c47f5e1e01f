/*
 * Defines the solution folder resource, whose state holds a time zone and is serialized through a
 * shared singleton JSON serializer.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(SolutionFolderResourceTypeInfo))]
    public class SolutionFolderResource : ModellerResource<ISolutionFolderState>
    {
        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            // Any existing Data is replaced by a fresh state set to the machine's local time zone
            // before the base defaults run.
            Data = new SolutionFolderState(new BclTimeZoneId(System.TimeZoneInfo.Local.Id));

            base.ApplyDefaults(userProfile, args);
        }

        protected override IJsonDataSerializer<ISolutionFolderState> JsonDataSerializer => SolutionFolderJsonDataSerializer.Instance;
    }
}
