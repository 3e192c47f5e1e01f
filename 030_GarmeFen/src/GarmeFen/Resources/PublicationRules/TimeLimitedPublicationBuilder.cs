/*
 * Puts a time limit on another publication builder. The inner build runs on the thread pool. If it
 * finishes within the item's ProcessingTimeLimit, its result is returned. Otherwise a localized
 * timeout exception reports the limit in minutes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Publications;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.PublicationRules;

public class TimeLimitedPublicationBuilder<TPublication, TResult>(
	IPublicationBuilder<TPublication, TResult> innerBuilder,
	IDelayer delayer) : IPublicationBuilder<TPublication, TResult>
	where TPublication : IQueuedPublication
{
	private readonly IPublicationBuilder<TPublication, TResult> _innerBuilder =
		innerBuilder ?? throw new ArgumentNullException(nameof(innerBuilder));

	public async Task<TResult> Build(TPublication item, CancellationToken cancellationToken)
	{
		Task<TResult> building = Task.Run(() => _innerBuilder.Build(item, cancellationToken), cancellationToken);

		bool completed = await building.WaitAsync(delayer, item.ProcessingTimeLimit, cancellationToken).ConfigureAwait(false);
		if (completed)
		{
			// The task has completed at this point, so Result does not block; a faulted build
			// surfaces as an AggregateException.
			return building.Result;
		}

		throw new PublicationTimedOutException(item.ProcessingTimeLimit);
	}
}

/// <summary>
/// With a 2.5-minute limit the message reads "Publication timed out after 2.5 minutes".
/// </summary>
internal class PublicationTimedOutException(TimeSpan timeLimit) : LocalizedException($"Publication timed out after {timeLimit.TotalMinutes} minutes",
	PublishingText.Message_GenerationTimedOut.FormatWith(timeLimit.TotalMinutes));
