/*
 * Builds the HTML block inserted into test publication emails. It starts with a localized line
 * giving the rule's path and the destination. If the rule has state conditions, it then adds each
 * condition's name, whether it was met (formatted in the content culture) and its evaluation
 * details. Conditions are evaluated on clones that carry the recipient's filter provider and the
 * rule itself, inside a system user context.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Events;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Query.Filters;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules;

public class TestPublicationEmailMessageBuilder : ITestPublicationEmailMessageBuilder
{
	private readonly IResourcePathFactory resourcePathFactory;
	public TestPublicationEmailMessageBuilder(IResourcePathFactory resourcePathFactory)
	{
		this.resourcePathFactory = resourcePathFactory;
	}

	public string TestPublicationDetails(PublicationRule publicationRule, IQueuedPublication publication, IFilterProvider recipientFilterProvider)
	{
		string message = PublishingText.Message_TestPublication.FormatWith(
			QueuedPublication.PublicationPath(resourcePathFactory, publicationRule), publication.DestinationCaption(resourcePathFactory));

		string conditionMessage;
		// The lazy Select evaluates the conditions, and Join forces the whole sequence while the
		// system user context is still active.
		using (new SystemUserContext())
		{
			conditionMessage = ConditionEvaluationResults(publicationRule, recipientFilterProvider)
				.Select(result => "&nbsp;-&nbsp;" +
								  result.Condition.Name.Value.EscapeForHtml() + ":&nbsp;<b>" +
								  result.ConditionMet.ToString(CurrentCultures.Content) + "</b><br/>&nbsp;&nbsp;&nbsp;" +
								  result.EvaluationDetails).Join("<br/><br/>");
		}
		// With no conditions the join is empty and the condition section is left out.
		if (conditionMessage.IsNotEmpty())
		{
			message += PublishingText.Message_ConditionResults.FormatWith(conditionMessage);
		}

		return "<hr />" + message + "<hr />";
	}

	private static IEnumerable<ConditionEvaluationResult> ConditionEvaluationResults(PublicationRule publicationRule, IFilterProvider recipientFilterProvider)
	{
		// Cloned so that the added filter providers affect only this test evaluation and not the
		// rule's stored events.
		return publicationRule.StateConditionalEvents.Select(condition => condition.CloneEvent())
			.Select(condition =>
			{
				condition.FilterProviders.Add(recipientFilterProvider);
				condition.FilterProviders.Add(publicationRule);
				return new ConditionEvaluationResult(condition, condition.TestEvaluate(out string evaluationDetails), evaluationDetails);
			});
	}

	private record ConditionEvaluationResult(IConditionalEvent Condition, bool ConditionMet, string EvaluationDetails);
}
