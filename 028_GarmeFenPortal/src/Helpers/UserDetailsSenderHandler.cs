/*
 * Queues a one-user details push after an invitation is accepted, but only when the push switch is
 * on; with the switch off, nothing is logged or queued. The user's name and email go into a config
 * that does not send all profiles and carries no cancellation. The background runner executes that
 * config with the sender, and the handler returns a completed task at once without waiting for the
 * send.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Dynamic;
using System.Threading.Tasks;
using GarmeFen.Core.ApiService.Models;
using GarmeFen.Core.Security;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = [typeof(IUserAcceptedInvitationHandler)])]
    public class UserDetailsSenderHandler : IUserAcceptedInvitationHandler
    {
        private ILogger _logger;
        private IBackgroundRunner _backgroundRunner;

        public UserDetailsSenderHandler(ILogger logger, IBackgroundRunner backgroundRunner)
        {
            _logger = logger;
            _backgroundRunner = backgroundRunner;
        }
        public Task Handle(User user, System.Guid invitationId)
        {
            if (PortalSwitch.PushUserDetails.Enabled)
            {
                _logger.ForContext("UserName",user.Name,false).Debug("Preparing to send details to the api service");
                
                UserDetail userDetail = new UserDetail(user.Name, user.Email); 
                _backgroundRunner.Run<UserDetailsSender, UserEmailPusherConfig>(new (false, new [] { userDetail }, System.Threading.CancellationToken.None), false);
            }

            return Task.CompletedTask;
        }
    }
}
