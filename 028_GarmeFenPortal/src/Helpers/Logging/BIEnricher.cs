/*
 * Serilog enricher that stamps log events with run, machine, product, user, request, session,
 * resource and organization properties. Application Insights trace events are left untouched.
 * Environment and user properties go on every other event, while request, resource and
 * organization properties are added only when a request context is available. Properties are added
 * only if absent, so values already on an event are kept.
 */
namespace GarmeFen.Portal.Helpers.Logging
{
    using System;
    using Autofac.AttributeExtensions;
    using Owin;
    using Serilog.Core;
    using Serilog.Events;
    using Pelvazo.Security;
    using GarmeFen.Core;
    using GarmeFen.Core.Security;
    using GarmeFen.Portal.Modules;
    using Pelvazo.Primitives;
    using Pelvazo.Web.Core;

    [SingleInstance]
    public class BIEnricher : ILogEventEnricher
    {
        /// <summary>
        /// Identifies this running instance and is logged as RunId.
        /// </summary>
        private readonly ApplicationInstanceId applicationInstanceId;
        private readonly IRequestContext requestContext;

        public BIEnricher(ApplicationInstanceId applicationInstanceId, IRequestContext requestContext)
        {
            this.applicationInstanceId = applicationInstanceId;
            this.requestContext = requestContext;
        }

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            // These events return before any property is added, so they carry none of the
            // enrichment.
            if (PortalLoggerControl.IsApplicationInsightsTrace(logEvent))
            {
                return;
            }

            AddEnvironmentProperties(logEvent, propertyFactory);
            AddUserProperties(logEvent, propertyFactory);

            // Guarded because the next three methods read the current request, which does not
            // exist outside a request.
            if (this.requestContext.IsAvailable)
            {
                AddHttpContextProperties(logEvent, propertyFactory);
                AddResourceRequestProperties(logEvent, propertyFactory);
                AddOrganizationProperties(logEvent, propertyFactory);
            }
        }

        private void AddEnvironmentProperties(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            // Added directly rather than through SafeAddProperty, so an exception here propagates
            // out of Enrich.
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("RunId", this.applicationInstanceId.Value));
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("MachineName", Environment.MachineName));
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("ProductName", ProductInformation.Current.ProductName));
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("ProductVersion", ProductInformation.Current.BuildVersionNumber));
        }

        private static void AddUserProperties(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            if (IdentityProvider.Current.HasIdentity)
            {
                SafeAddProperty(logEvent, propertyFactory, "CurrentIdentity", () => IdentityProvider.Current.CurrentIdentity.DisplayId());
            }
        }

        private void AddHttpContextProperties(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            SafeAddProperty(logEvent, propertyFactory, "RequestId", () => this.requestContext.Request.Id);

            var context = this.requestContext.Session;
            // A request may have no session; the session id is then left off.
            if (context != null)
            {
                SafeAddProperty(logEvent, propertyFactory, "SessionId", () => context.SessionID);
            }
        }

        private void AddResourceRequestProperties(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            var resourceRequestInfo = new RequestViewStateInfo(this.requestContext.Request.RequestContext);

            SafeAddProperty(logEvent, propertyFactory, "ResourceId", () => resourceRequestInfo.ResourceId);
        }

        private void AddOrganizationProperties(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            // When no organization is cached, the id is null and SafeAddProperty skips the
            // property.
            SafeAddProperty(logEvent, propertyFactory, "OrganizationId", () => RequestOrganizationCache.GetCachedOrganization(this.requestContext)?.Id);
        }

        private static void SafeAddProperty<T>(LogEvent logEvent, ILogEventPropertyFactory propertyFactory, string key, Func<T> valueFactory)
        {
            try
            {
                // The value is produced inside the try, so an exception while reading it loses
                // only this one property and never the log event.
                var value = valueFactory();

                // Null values are skipped rather than logged as empty properties.
                if (value != null)
                {
                    logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty(key, value));
                }
            }
            catch (Exception)
            {
                // Ignore exceptions when getting these properties.
            }
        }
    }
}
