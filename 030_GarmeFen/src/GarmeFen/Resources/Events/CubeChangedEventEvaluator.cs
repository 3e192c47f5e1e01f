/*
 * Fires a cube-changed event when the cube behind the event's connection reports a last-update
 * time later than the previous evaluation. The returned artifact is the baseline for the next
 * call. It is replaced by a fresh one only on the first call or when the event fires, so unmet
 * calls keep comparing against the older time.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Http;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IConditionEvaluator<CubeChangedEvent>) })]
	public class CubeChangedEventEvaluator : IConditionEvaluator<CubeChangedEvent>
	{

		public IConditionResult Evaluate(CubeChangedEvent condition, ActionArtifact args)
		{
			var conditionResult = new CubeChangedEventEvaluationResult { IsConditionMet = false };
			conditionResult.EvaluationTime = conditionResult.NewArtifact.LastEvaluated;
			// On the first call there is nothing to compare against, so the fresh NewArtifact
			// becomes the baseline and the event is unmet.
			if (args == null)
			{
				conditionResult.IsConditionMet = false;
				conditionResult.FailReason = CubeChangedEventEvaluationFailReason.CubeNotChanged;
				return conditionResult;
			}
			conditionResult.LastEvaluationTime = args.LastEvaluated;
			if (ConditionMet(condition, args, conditionResult))
			{
				conditionResult.IsConditionMet = true;
				return conditionResult;
			}
			// Keeping the old artifact means a change made since the last firing is still detected
			// on later calls.
			conditionResult.NewArtifact = args;
			return conditionResult;
		}

		private static bool ConditionMet(CubeChangedEvent condition, ActionArtifact args, CubeChangedEventEvaluationResult result)
		{
			if (!GetCanQueryCube(condition))
			{
				result.FailReason = CubeChangedEventEvaluationFailReason.CannotQueryCube;
				return false;
			}
			// The cube time is converted to UTC before it is compared with the stored
			// LastEvaluated.
			var cubeLastUpdated = AmoDataManagerFactory.CreateAmoDataManager(condition.Connection).FetchCubeLastUpdated().ToUniversalTime();
			result.LastCubeActionTime = cubeLastUpdated;
			if (cubeLastUpdated > args.LastEvaluated)
			{
				return true;
			}
			result.FailReason = CubeChangedEventEvaluationFailReason.CubeNotChanged;
			return false;
		}

		private static bool GetCanQueryCube(CubeChangedEvent condition)
		{
			// When the event records who last modified it, the query check runs inside a
			// FakeOrgHttpContext for that user and the event's organization.
			if (condition.Properties.ModifiedBy != null)
				using (var fakeHttpContext = new FakeOrgHttpContext(condition.Properties.ModifiedBy, condition.Organization))
				{
					return condition.Connection.CanQuery();
				}
			else
			{
				return condition.Connection.CanQuery();
			}
		}
	}
}
