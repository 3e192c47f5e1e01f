/*
 * Decides whether a notification should fire because its monitored model was reprocessed after the
 * notification last ran. It resolves the monitored resource, and for an OLAP resource with a
 * connection asks a data manager for the cube's last-updated time. That time is compared with
 * LastTriggered, or CreatedAt if the notification has never fired. Other resource kinds, a null
 * data manager and any exception all give false, and exceptions are logged as warnings so one
 * failing notification does not break the caller.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    [SingleInstance(As = new[] { typeof(ITeamsAiNotificationModelProcessedTrigger) })]
    public class TeamsAiNotificationModelProcessedTrigger : ITeamsAiNotificationModelProcessedTrigger
    {
        readonly IAmoDataManagerFactory amoDataManagerFactory;
        readonly IResourceProvider resourceProvider;
        readonly ILogger logger;

        public TeamsAiNotificationModelProcessedTrigger(
            IAmoDataManagerFactory amoDataManagerFactory,
            IResourceProvider resourceProvider,
            ILogger logger)
        {
            this.amoDataManagerFactory = amoDataManagerFactory;
            this.resourceProvider = resourceProvider;
            this.logger = logger;
        }

        public bool ShouldTrigger(TeamsAiNotification notification, DateTimeOffset now)
        {
            try
            {
                if (resourceProvider.GetResource(notification.MonitorResourceId) is OlapResource olapResource &&
                    olapResource.Connection is { } olapConnection)
                {
                    var dataManager = amoDataManagerFactory.Create(olapConnection);
                    if (dataManager == null) return false;
                    
                    var cubeLastUpdated = dataManager.FetchCubeLastUpdated();

                    // DateTime drops the offset, so plain clock times are compared; e.g. created
                    // 09:00 with the cube updated 09:30 gives true, and once LastTriggered is
                    // 10:00 the same cube time gives false.
                    var referenceTime = (notification.LastTriggered ?? notification.CreatedAt).DateTime;
                    
                    return cubeLastUpdated > referenceTime;
                }
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Failed to determine if notification {NotificationId} should trigger based on model processing time", notification.Id);
            }

            return false;
        }
    }
}
