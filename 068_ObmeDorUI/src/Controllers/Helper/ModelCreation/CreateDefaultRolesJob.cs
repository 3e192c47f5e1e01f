/*
 * Creates or updates the default model roles asynchronously inside a scope taken from the thread
 * web context. A failure that is not rethrown is kept in Exception, so IsInError is true
 * afterwards. Unlike the other jobs here, its ErrorBehavior is Fail.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ModelSecurity.RoleMember;
using Pelvazo.Web.Core;

using SerilogLogger = Serilog.ILogger;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class CreateDefaultRolesJob : AsyncJob
    {
        private readonly IPelvazoUsersModelRoleCreator _pelvazoUsersModelRoleCreator;
        private readonly IThreadWebContext _context;

        public CreateDefaultRolesJob(
            IPelvazoUsersModelRoleCreator pelvazoUsersModelRoleCreator, IThreadWebContext context)
        {
            _pelvazoUsersModelRoleCreator = pelvazoUsersModelRoleCreator;
            _context = context;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionAsync(SerilogLogger logger, CancellationToken cancellationToken)
        {
            try
            {
                // The scope stays open across the await; with ConfigureAwait(false), the code
                // after it, including disposing the scope, does not resume on a captured
                // synchronization context.
                using (_context.Context())
                {
                    await _pelvazoUsersModelRoleCreator.CreateOrUpdate(cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception e) when (!e.AlwaysThrow())
            {
                // Exceptions for which AlwaysThrow is true propagate; any other is logged and kept,
                // not thrown, so IsInError reports the failure and RunChildrenThenThrow decides what
                // happens next.
                logger.Error(e, "Creating or updating the default roles failed.");
                // The catch body runs only after the using scope has been disposed, so this
                // logging and assignment happen outside the web context scope.
                Exception = e;
            }
        }

        /// <summary>
        /// Null until a failure is caught; only PerformActionAsync sets it.
        /// </summary>
        [CanBeNull]
        public Exception Exception { get; private set; }

        protected override bool IsInError => Exception != null;
    }
}
