/*
 * Evaluates an action's condition and passes the outcome back to the action. When the condition
 * accepts filters and the action slices by at least one member, the condition is evaluated once
 * per member using that member's filter. The per-member artifacts and met conditions are then
 * reported to the slicing action in one call. Otherwise the condition is evaluated once with the
 * action's own artifact. In both paths the action's failure flag is cleared, and every condition
 * result is collected in the returned ActionResult.
 */
namespace GarmeFen.Resources.Events
{
   using System.Linq;
   using Autofac.AttributeExtensions;
   using Query.Filters;
   using GarmeFen.Core.Resources;
   using GarmeFen.Core.Resources.Events;
   using GarmeFen.Core.Settings.New;
   using Pelvazo.Collections;
   using Pelvazo.CubeModel;
   using Pelvazo.Query.CubeModel;
   using Pelvazo.Query.Filters;


   [SingleInstance(As = new [] { typeof(IActionEvaluator) })]
   public class ActionEvaluator : IActionEvaluator
   {
      public ActionEvaluator(IConditionEvaluator conditionEvaluator, NodaTime.IClock clock, ISystemResourceRepository resourceRepository)
      {
         this.conditionEvaluator = conditionEvaluator;
         this.clock = clock;
         this.resourceRepository = resourceRepository;
      }

      public ActionResult EvaluateAction(IAction action)
      {
         var filterProvider = action as IFilterProvider;
         var filterable = action.Condition as IFilterable;
         var slicingAction = action as ISlicingAction;

         var actionResult = new ActionResult(action);

         // Slicing needs a filterable condition, a slicing action and a non-empty member list; an
         // empty member list falls through to the single evaluation below.
         if (filterable != null && slicingAction != null && slicingAction.SlicingMembers.Any())
         {
            var actionDetails = new FilteringActionTriggerDetails();
            var memberArtifacts = new SerializableDictionary<string, ActionArtifact>();
            foreach (PelvazoMember slicingMember in slicingAction.SlicingMembers)
            {
               var slicingMemberFilter = new MemberFilterProvider(slicingMember, slicingAction.SlicingCatalog);

               // The condition's filter list is shared and rewritten for each member, so each
               // evaluation sees only that member's filter plus the action's own; after the loop
               // the list still holds the last member's filters.
               filterable.FilterProviders.Clear();
               filterable.FilterProviders.Add(slicingMemberFilter);
               if (filterProvider != null)
               {
                  filterable.FilterProviders.Add(filterProvider);
               }

               // The evaluator must return a CompositeEventEvaluationResult here or the cast
               // throws; each member resumes from its own stored artifact, looked up by unique
               // name.
               var conditionResult = (CompositeEventEvaluationResult)this.conditionEvaluator.Evaluate(action.Condition, slicingAction.MemberArtifacts.GetOrDefault(slicingMember.UniqueName));
               conditionResult.SlicingMemberName = slicingMember.UniqueName;
               if (conditionResult.IsConditionMet)
               {
                  actionDetails.MemberConditionsMet[slicingMember] = conditionResult.ConditionsMet;
               }

               memberArtifacts[slicingMember.UniqueName] = conditionResult.NewArtifact;
               actionResult.ConditionResults.Add(conditionResult);
            }

            action.ConditionFailed = false;
            slicingAction.NotifyEvaluationResults(memberArtifacts, actionDetails, this.resourceRepository);
         }
         else
         {
            if (filterable != null && filterProvider != null)
            {
               // Remove all but the specific filter because we can't slice by members and empty filters mean nothing
               filterable.FilterProviders.Clear();
               filterable.FilterProviders.Add(filterProvider);
            }

            var conditionResult = this.conditionEvaluator.Evaluate(action.Condition, action.Artifact);
            action.ConditionFailed = false;
            action.NotifyEvaluationResults(conditionResult, this.clock, this.resourceRepository);
            actionResult.ConditionResults.Add(conditionResult);
         }

         return actionResult;
      }

      private readonly IConditionEvaluator conditionEvaluator;
      private readonly NodaTime.IClock clock;
      private readonly ISystemResourceRepository resourceRepository;
   }
}
