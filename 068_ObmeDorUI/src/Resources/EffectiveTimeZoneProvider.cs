/*
 * Chooses the time zone a model should use. When the merge switch is off, or the model overrides
 * its parent, it returns the model's own zone. Otherwise it returns the zone of the solution
 * folder resource, or the model's own zone when no folder is found.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources
{
    [InstancePerDependency]
    public class EffectiveTimeZoneProvider : IEffectiveTimeZoneProvider
    {
        private readonly ISolutionFolderResourceProvider _solutionFolderResourceProvider;

        public EffectiveTimeZoneProvider(ISolutionFolderResourceProvider solutionFolderResourceProvider)
        {
            _solutionFolderResourceProvider = solutionFolderResourceProvider;
        }

        public BclTimeZoneId TimeZoneId(IReadOnlyModel model)
        {
            if (!ModellerCoreSwitch.Merge.Enabled)
                return model.TimeZoneId;

            // The switch check above runs first, so the folder lookup happens only when merging is
            // enabled and the model inherits from its parent.
            if (!model.OverrideParentTimeZone)
                return _solutionFolderResourceProvider.FindSolutionFolderResource().Select(h => h.Data.TimeZoneId).Or(model.TimeZoneId);

            return model.TimeZoneId;
        }
    }
}
