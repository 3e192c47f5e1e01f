/*
 * Builds timed activity records for client-side viewing of a resource, either on its own or as a
 * cell inside a dashboard. Each public Create looks up resource properties and returns null when a
 * lookup finds nothing. Otherwise it derives a slash-joined task name and a details string, then
 * passes the record through every injected info setter so each can add its own fields. Logging the
 * record is left to the caller.
 */
using System;
using System.Collections.Generic;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.ActivityLogging
{
  public class ClientTimedActivityFactory : IClientTimedActivityFactory
  {
    private readonly IInsecureResourceService insecureResourceService;
    /// <summary>
    /// Holds all registered setters, and each one is applied to every record built in CreateRecord.
    /// </summary>
    private readonly IEnumerable<IActivityLogInfoSetter> activityLogInfoSetters;
    private readonly IActivityLogResourceDetailsBuilder resourceDetailsBuilder;
    private readonly ILogDetailsStringBuilder detailsStringBuilder;

    public ClientTimedActivityFactory(IInsecureResourceService insecureResourceService, IEnumerable<IActivityLogInfoSetter> activityLogInfoSetters, IActivityLogResourceDetailsBuilder resourceDetailsBuilder, ILogDetailsStringBuilder detailsStringBuilder)
    {
      this.insecureResourceService = insecureResourceService;
      this.activityLogInfoSetters = activityLogInfoSetters;
      this.resourceDetailsBuilder = resourceDetailsBuilder;
      this.detailsStringBuilder = detailsStringBuilder;
    }

    public TimedActivityRecord Create(string viewerName, Guid resourceId)
    {
      // Same as the three-argument overload with a null action name.
      return Create(viewerName, null, resourceId);
    }

    public TimedActivityRecord Create(string viewerName, string actionName, Guid resourceId)
    {
      var resource = insecureResourceService.GetResourceProperties(resourceId);
      if (resource == null) return null;

      return CreateRecord(GetTaskName(viewerName, resource.ResourceType, actionName), resourceDetailsBuilder.Build(resource));
    }

    public TimedActivityRecord Create(string viewerName, Guid dashboardId, Guid resourceId)
    {
      var dashboard = insecureResourceService.GetResourceProperties(dashboardId);
      var resource = insecureResourceService.GetResourceProperties(resourceId);
      if (dashboard == null || resource == null) return null;

      // For example, viewer "Viewer", dashboard type "Dashboard" and resource type "Report" give
      // the task "Viewer/Dashboard/Cell/Report".
      return CreateRecord(GetTaskName(viewerName, dashboard.ResourceType, "Cell", resource.ResourceType), CreateDashboardCellDetails(dashboard, resource));
    }

    private static string GetTaskName(params string[] part)
    {
      // Parts go through NotNullOrEmpty before being joined with '/'.
      return part.NotNullOrEmpty().Join("/");
    }

    private object CreateDashboardCellDetails(ResourceProperties dashboard, ResourceProperties resource)
    {
      return new { DashboardId = dashboard.Id.ToString(), OrganizationId = GetOrganizationId(dashboard), DashboardName = dashboard.Name.Value, Resource = resourceDetailsBuilder.Build(resource)};
    }

    private static Guid? GetOrganizationId(ResourceProperties dashboard)
    {
      // Null unless the dashboard has a policy and that policy has an organization.
      return dashboard.Policy.HasValue && dashboard.Policy.Value.Organization.HasValue ? dashboard.Policy.Value.Organization.Id : (Guid?)null;
    }

    private TimedActivityRecord CreateRecord(string task, params object[] details)
    {
      var activityRecord = new TimedActivityRecord
      {
        Task = task,
        Details = detailsStringBuilder.Build(details)
      };

      // Setters run after Task and Details are set, in the order the collection yields them.
      foreach (var logInfoSetter in activityLogInfoSetters)
      {
        logInfoSetter.Set(activityRecord);
      }

      return activityRecord;
    }
  }
}
