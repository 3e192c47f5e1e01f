/*
 * Uploads a message's attachments to a Slack channel. Messages with an empty channel are skipped.
 * In debug mode every message goes to "bottest". Otherwise a channel starting with "@" is treated
 * as a user name: it is resolved by listing users and opening a conversation with the matching
 * user. If no user matches, a warning is logged and nothing is sent. Any other channel value is
 * used as given.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using SlackNet;
using SlackNet.WebApi;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.FeatureSwitching;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Slack
{
    [SingleInstance(As = [typeof(ISlackDistributor)])]
    public class SlackMessageDistributor
        : ISlackDistributor
    {
        public SlackMessageDistributor(ISlackApiClient slack, ILogger logger)
        {
            _slack = slack;
            _logger = logger;
        }

        private readonly ISlackApiClient _slack;
        private readonly ILogger _logger;

        public Task Distribute(SlackMessage distributionInfo, CancellationToken cancellationToken)
        {
            return SendSlackMessages(distributionInfo, cancellationToken);
        }

        private async Task SendSlackMessages(SlackMessage distributionInfo, CancellationToken cancellationToken)
        {
            // No channel means nothing is sent and nothing is logged.
            if (distributionInfo.Channel.IsNullOrEmpty())
            {
                return;
            }

            string? channel;

            // The debug switch overrides the recipient entirely, so no user lookup happens.
            if (FeatureSwitch.DebugMode.Enabled)
            {
                channel = "bottest";
            }
            else
            {
                channel = await GetDistributionChannel(distributionInfo, cancellationToken)
                          .ConfigureAwait(false);
            }


            // A null channel comes only from a failed user lookup, which has already logged its
            // warning.
            if (channel != null)
            {
                _logger.Verbose("Sending Slack message to {Recipient} in channel {SlackChannel}", distributionInfo.Channel, channel);
                // Each attachment becomes its own upload carrying the same title and comment. The
                // uploads run concurrently, and the method completes when all of them finish. With
                // no attachments, nothing is uploaded.
                await Task.WhenAll(distributionInfo.Attachments.Select(a => _slack.Files.Upload(new FileUpload(a.FileName, a.Data) { Title = distributionInfo.Title },
                                                                                                 channel,
                                                                                                 comment: distributionInfo.Comment,
                                                                                                 cancellationToken: cancellationToken))).ConfigureAwait(false);
            }
        }

        private async Task<string?> GetDistributionChannel(SlackMessage distributionInfo, CancellationToken cancellationToken)
        {
            string? channel;
            // Only a leading "@" marks a direct message; any other value is passed to Slack
            // unchanged.
            if (distributionInfo.Channel.StartsWith("@"))
            {
                channel = await GetDirectMessageChannel(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                channel = distributionInfo.Channel;
            }

            return channel;
        }

        private async Task<string?> GetDirectMessageChannel(SlackMessage distributionInfo, CancellationToken cancellationToken)
        {
            var recipient = distributionInfo;
            var slackClient = _slack;

            string? channel;

            // Fetches the user list on every direct message, then opens a conversation with the
            // matched user id and returns the channel that Slack gives back.
            var users = await slackClient.Users.List(cancellationToken: cancellationToken)
                                         .ConfigureAwait(false);
            channel = GetUserId(recipient, users);

            if (channel != null)
            {
                return await slackClient.Conversations.Open(new[] { channel }, cancellationToken)
                                        .ConfigureAwait(false);
            }
            else
            {
                _logger.Warning("Slack message failed to send because user {User} couldn't be found", distributionInfo.Channel);
            }

            return null;
        }

        private static string? GetUserId(SlackMessage distributionInfo, UserListResponse userList)
        {
            // Drops the first character, so "@someone" is matched against user name "someone". If
            // several users share that name, the first one listed is used. No match gives null.
            return userList.Members.FirstOrDefault(u => u.Name == distributionInfo.Channel.Substring(1, distributionInfo.Channel.Length - 1))?.Id;
        }
    }
}
