using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Validation
{
    /// <summary>
    /// A validation of the view's resource, as the activity log records it: the user, and the
    /// resource's id and type.
    /// </summary>
    [InstancePerDependency(AsImplementedInterfaces = false)]
    public class ValidationActivity : Activity
    {
        private readonly IUserProvider _userProvider;
        private readonly IResource _resource;

        public ValidationActivity(IUserProvider userProvider, IResource resource)
        {
            _userProvider = userProvider;
            _resource = resource;
        }

        public override User User => _userProvider.User;

        public override string Name => "Modeller/Validation";

        public override IReadOnlyList<IActivityDetail> Details => new IActivityDetail[]
        {
            new ActivityDetail("ResourceId", _resource.Id.ToString()),
            new ActivityDetail("ResourceType", _resource.GetType().Name)
        };
    }
}
