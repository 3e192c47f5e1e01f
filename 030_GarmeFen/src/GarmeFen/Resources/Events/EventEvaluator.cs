/*
 * Evaluates the actions of every registered provider in parallel. Each evaluation runs under a
 * system user with a fake HTTP context built from the action's user and organization. Successful
 * results are grouped by organization, and one structured debug entry is logged for each group. A
 * failing action yields no result; it notifies and warns only while its ConditionFailed flag is
 * still clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Http;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IEventEvaluator) })]
	public class EventEvaluator : IEventEvaluator
	{
		private readonly IEnumerable<IActionProvider> _actionProviders;
		private readonly ILogger _log;
		private readonly IActionEvaluator _actionEvaluator;
		private readonly ISystemResourceRepository _resourceRepository;
		private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

		public EventEvaluator(IEnumerable<IActionProvider> actionProviders, ILogger log, IActionEvaluator actionEvaluator, ISystemResourceRepository resourceRepository, DegreeOfParallelismSetting degreeOfParallelismSetting)
		{
			_actionProviders = actionProviders;
			_log = log;
			_actionEvaluator = actionEvaluator;
			_resourceRepository = resourceRepository;
			_degreeOfParallelismSetting = degreeOfParallelismSetting;
		}

		public void EvaluateAllActions()
		{
			_log.Debug("Evaluating events");
			// The degree of parallelism comes from the injected setting. Actions without an
			// organization are still evaluated but are dropped by the Where, as are failed
			// actions, so they are never logged.
			_actionProviders.SelectMany(p => p.Actions).AsParallel().WithDegreeOfParallelism(_degreeOfParallelismSetting)
				.Select(a => new { Organization = a.Organization, Result = EvaluateActionInContext(a) })
				.Where(r => r.Result != null && r.Organization != null)
				.GroupBy(r => r.Organization)
				.Select(org => new OrganizationEvaluationResult {OrganizationName = org.Key?.Name.Value, ActionResults = org.Select(r => r.Result)})
				.ForEach(LogEvaluationEvent);
		}

		private ActionResult EvaluateActionInContext(IAction action)
		{
			try
			{
				// This static flag is raised before the contexts are created and lowered in the
				// finally block. That keeps it from staying on after an exception.
				SecurityContextHelper.GenerateForOfflineUser = true;
				using (new SystemUserContext())
				{
					// The disposal order unwinds the HTTP context first and then the system user
					// context.
					using (FakeHttpContext(action))
					{
						return _actionEvaluator.EvaluateAction(action);
					}
				}
			}
			catch (Exception ex)
			{
				// Only the first failure notifies and logs. After that ConditionFailed stays true,
				// so repeated failures of the same action stay silent.
				if (!action.ConditionFailed)
				{
					action.ConditionFailed = true;
					action.NotifyConditionFailed(ex, _resourceRepository);
					_log.Warning(ex, "Error evaluating event {EventType}", action.GetType());
				}
				// Null marks a failure; EvaluateAllActions filters it out.
				return null;
			}
			finally
			{
				SecurityContextHelper.GenerateForOfflineUser = false;
			}
		}

		private static IDisposable FakeHttpContext(IAction action)
		{
			// Without an organization, only the context user is used; otherwise the organization
			// is passed in as well.
			return action.Organization == null
				? (IDisposable)new FakeNonOrgHttpContext(action.ContextUser)
				: new FakeOrgHttpContext(action.ContextUser, action.Organization);
		}

		private void LogEvaluationEvent(OrganizationEvaluationResult organizationEvaluationResult)
		{
			// Passing true makes Serilog destructure the result object into structured properties
			// instead of calling ToString.
			_log.ForContext("EvaluationResult", organizationEvaluationResult, true).Debug("Events evaluated for {OrganizationName}", organizationEvaluationResult.OrganizationName);
		}
	}
}
