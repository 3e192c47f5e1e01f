/*
 * Runs the portal's AI notification pieces through the container the portal itself builds. Each
 * test calls PortalContainer, registers mocked repositories, directories, access levels and the
 * fixed-verdict chat client, and then resolves the part under test: the repeated-task runner, the
 * evaluator, the Teams scheduler or the copilot tool provider. Repeated tasks are found by
 * resolving every lazily registered IRepeatedTask and keeping only those that construct, because
 * some of them need services these tests never register. ResourceTypeInfoManager.Instance is a
 * static and is taken from the container before any analysis or named set is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Notifications;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Copilot;
using GarmeFen.Portal.Copilot.Notifications;
using GarmeFen.Portal.Copilot.TeamsBot;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using Microsoft.Extensions.AI;
using Moq;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Threading;
using Pelvazo.Time;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Copilot;
using Xunit;
using ICopilotClientProvider = Pelvazo.Web.Core.Copilot.ICopilotClientProvider;

namespace GarmeFen.Portal.Tests
{
    public class CopilotNotificationTests
    {
        /// <summary>
        /// The language model (a host): records what it was given and answers with the verdict as JSON.
        /// </summary>
        private class VerdictModel : IChatClient
        {
            /// <summary>
            /// Accumulates the messages of every call in order, so Received[0] is the first message
            /// of the first call and any tool results passed back to the model are appended after
            /// it.
            /// </summary>
            public List<ChatMessage> Received { get; } = [];

            /// <summary>
            /// Answers every call with the same JSON verdict, whatever it receives, so every test
            /// using this model sees ConditionMet true with the text that the assertions later
            /// expect after "Condition met.".
            /// </summary>
            public Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
            {
                Received.AddRange(messages);
                return Task.FromResult(new ChatResponse(new ChatMessage(ChatRole.Assistant, "{\"ConditionMet\":true,\"Response\":\"Sales fell below target.\"}")));
            }

            /// <summary>
            /// Streaming throws, so these tests pass only while the code under test uses the
            /// non-streaming GetResponseAsync.
            /// </summary>
            public IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
                => throw new NotSupportedException();

            /// <summary>
            /// Returns null for every service lookup.
            /// </summary>
            public object? GetService(Type serviceType, object? serviceKey = null) => null;

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// An analysis whose cube (SSAS, a host) has no rows for its query.
        /// </summary>
        private class EmptyCubeAnalysis : Analysis
        {
            /// <summary>
            /// The evaluator is a loose Moq mock, so every call returns a default; the results tool
            /// then answers "[1]: No results available.", which the first test asserts.
            /// </summary>
            public override ICellSetEvaluator CreateEvaluator() => Mock.Of<ICellSetEvaluator>();
        }

        /// <summary>
        /// Returns the builder unbuilt so each test can add its own registrations before calling
        /// Build.
        /// </summary>
        private static Pelvazo.DependencyInjection.ContainerBuilder PortalContainer()
        {
            // Points the ".appPath" AppDomain data three directories above the test's bin folder;
            // it is set before the factory's Create call runs.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // The modeller's tools read the request's organization, which the portal resolves per request.
            builder.RegisterInstance(Mock.Of<IOrganizationSource>()).As<IOrganizationSource>();
            // These services otherwise need a live request, store or cube; as loose mocks they
            // answer every call with defaults.
            builder.RegisterInstance(Mock.Of<IResourceUrlResolver>()).As<IResourceUrlResolver>();
            builder.RegisterInstance(Mock.Of<IPersistenceManager>()).As<IPersistenceManager>();
            builder.RegisterInstance(Mock.Of<ICellSetResultBuilder>()).As<ICellSetResultBuilder>();
            builder.RegisterInstance(Mock.Of<IResourceOrganizationResolver>()).As<IResourceOrganizationResolver>();
            return builder;
        }

        [Fact]
        public async Task RepeatedTaskEvaluatesAnActiveNotificationWithTheModelAndPostsTheVerdictToTeams()
        {
            var owner = new User("Ann", "Ann", "ann", "ann");
            var analysis = new Mock<ISecureResourceService>();
            // The condition type is State and no earlier evaluation exists, so a single met
            // verdict is enough to reach the sender.
            var config = new AINotificationConfig
            {
                UserId = "ann", TeamsConversationId = "conversation-1", ConditionPrompt = "Tell me when sales fall below target",
                ConditionType = AINotificationConditionType.State
            };
            var repository = new Mock<IAINotificationRepository>();
            // Only this config is active, so the runner's one pass evaluates exactly one
            // notification.
            repository.Setup(r => r.GetActiveConfigs()).Returns([config]);
            var teams = new Mock<ITeamsAiNotificationSender>();
            var model = new VerdictModel();

            var builder = PortalContainer();
            // The config's UserId maps to this owner instance, and the resource setup below
            // matches on that same instance; any other user object would get null from the loose
            // mock.
            builder.RegisterInstance(Mock.Of<IUserDirectory>(d => d.GetUser("ann") == owner)).As<IUserDirectory>();
            builder.RegisterInstance(analysis.Object).As<ISecureResourceService>();
            builder.RegisterInstance(repository.Object).As<IAINotificationRepository>();
            builder.RegisterInstance(teams.Object).As<ITeamsAiNotificationSender>();
            builder.RegisterInstance(Mock.Of<ICanQueryService>()).As<ICanQueryService>();
            // Both access flags are set up as true through Moq's LINQ-to-mocks conjunction.
            builder.RegisterInstance(Mock.Of<ICopilotAccessLevels>(a => a.HasFullAccess && a.CanAccessData)).As<ICopilotAccessLevels>();
            // Hands out the shared model, so the test can inspect what the model received after
            // the run.
            builder.RegisterInstance(Mock.Of<ICopilotClientProvider>(p => p.ForNotificationEvaluation() == model)).As<ICopilotClientProvider>();
            var container = builder.Build();   // not disposed: the repeated tasks made beside the runner (the WAMP router) were never started
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();   // as the portal's start does
            var report = new EmptyCubeAnalysis();
            // The report is marked copilot-enabled before the owner reads it.
            report.Properties.CopilotEnabled = true;
            // config.ResourceId is left at its default; the setup matches as long as the evaluator
            // passes the config's own value together with the same owner.
            analysis.Setup(s => s.GetResourceForRead(config.ResourceId, owner)).Returns(report);

            // The repeated tasks the start's runner takes; the AI notification runner is among them.
            var runner = container.Resolve<IEnumerable<Lazy<IRepeatedTask>>>()
                .Select(t => { try { return t.Value; } catch (Autofac.Core.DependencyResolutionException) { return null; } })
                .OfType<AINotificationRunner>().Single();
            // One pass of the runner: active configs are read, each one is evaluated, the
            // evaluation is stored and the verdict is posted.
            await runner.Run(CancellationToken.None);

            // The analysis results reach the model as the GetAnalysisResults tool's answer (TOON rows).
            Assert.Equal(config.ConditionPrompt, model.Received[0].Text);
            // Exactly one function result may appear across all received messages; its text is
            // trimmed before the comparison.
            Assert.Equal("[1]: No results available.", model.Received.SelectMany(m => m.Contents).OfType<FunctionResultContent>().Single().Result?.ToString()?.Trim());
            // The stored evaluation must belong to this config and record the met verdict.
            repository.Verify(r => r.AddEvaluation(It.Is<AINotificationEvaluation>(e => e.ConfigId == config.Id && e.ConditionMet == true)));
            // The message is sent to the config's Environment, conversation and user as a single
            // line: "Condition met." followed by the model's response text.
            teams.Verify(t => t.SendNotification(config.Environment, "conversation-1", "ann",
                It.Is<IReadOnlyList<string>>(m => m.Single() == "Condition met. Sales fell below target."), It.IsAny<IReadOnlyList<CopilotImageAttachment>>(), It.IsAny<CancellationToken>()));
        }

        [Fact]
        public async Task NextTimeAlertNotifiesWhenTheConditionTurnsTrueAfterAFalseEvaluation()
        {
            var owner = new User("Ann", "Ann", "ann", "ann");
            var analysis = new Mock<ISecureResourceService>();
            var config = new AINotificationConfig
            {
                UserId = "ann", TeamsConversationId = "conversation-1", ConditionPrompt = "Tell me the next time sales fall below target",
                ConditionType = AINotificationConditionType.Transition, Created = new DateTimeOffset(2026, 3, 1, 9, 0, 0, TimeSpan.Zero)
            };
            // The repository keeps the evaluations as the database does; the last one said the condition was not met.
            var evaluations = new List<AINotificationEvaluation> { new() { ConfigId = config.Id, RunAt = config.Created.AddHours(1), ConditionMet = false } };
            var repository = new Mock<IAINotificationRepository>();
            // Every new evaluation is appended to the list, so the next lookup of the latest
            // evaluation also sees the results this run writes.
            repository.Setup(r => r.AddEvaluation(It.IsAny<AINotificationEvaluation>())).Callback<AINotificationEvaluation>(evaluations.Add);
            // Follows the database query: error-free evaluations with a verdict, newest RunAt
            // first. Before the run it returns the false evaluation made an hour after Created.
            repository.Setup(r => r.GetLatestSuccessfulEvaluation(config.Id)).Returns(() =>
                evaluations.Where(e => e.Error == string.Empty && e.ConditionMet != null).OrderByDescending(e => e.RunAt).FirstOrDefault()!);
            var teams = new Mock<ITeamsAiNotificationSender>();

            var builder = PortalContainer();
            builder.RegisterInstance(Mock.Of<IUserDirectory>(d => d.GetUser("ann") == owner)).As<IUserDirectory>();
            builder.RegisterInstance(analysis.Object).As<ISecureResourceService>();
            builder.RegisterInstance(repository.Object).As<IAINotificationRepository>();
            builder.RegisterInstance(teams.Object).As<ITeamsAiNotificationSender>();
            builder.RegisterInstance(Mock.Of<ICanQueryService>()).As<ICanQueryService>();
            builder.RegisterInstance(Mock.Of<ICopilotAccessLevels>(a => a.HasFullAccess && a.CanAccessData)).As<ICopilotAccessLevels>();
            // The model's received messages are not inspected here, so no reference to it is kept.
            builder.RegisterInstance(Mock.Of<ICopilotClientProvider>(p => p.ForNotificationEvaluation() == new VerdictModel())).As<ICopilotClientProvider>();
            var container = builder.Build();   // not disposed: the repeated tasks made beside the evaluator were never started
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();   // as the portal's start does
            var report = new EmptyCubeAnalysis();
            report.Properties.CopilotEnabled = true;
            // Modified is the current time, later than both Created and the earlier evaluation.
            report.Properties.Modified = DateTime.UtcNow;   // edited since the alert was made, so its answer may have changed
            analysis.Setup(s => s.GetResourceForRead(config.ResourceId, owner)).Returns(report);

            // The evaluator is resolved and called directly, so the runner's config lookup is not
            // involved.
            await container.Resolve<IAINotificationEvaluator>().Evaluate(config, CancellationToken.None);

            // The list now holds the earlier false evaluation followed by the new true one, so one
            // false-to-true transition is recorded.
            Assert.Equal(true, evaluations.Last().ConditionMet);
            // That single transition must produce exactly one message.
            teams.Verify(t => t.SendNotification(config.Environment, "conversation-1", "ann",
                It.Is<IReadOnlyList<string>>(m => m.Single() == "Condition met. Sales fell below target."), It.IsAny<IReadOnlyList<CopilotImageAttachment>>(), It.IsAny<CancellationToken>()), Times.Once);
        }

        [Fact]
        public async Task ScheduledTeamsNotificationWhoseConditionIsNotMetIsEvaluatedOncePerOccurrence()
        {
            // Both ticks read this local variable through the clock mock, so changing it below
            // moves the scheduler's time.
            var now = new DateTime(2026, 3, 2, 11, 5, 0, DateTimeKind.Utc);
            // Hourly, made at 10:00: the 11:00 occurrence is due.
            var notification = TeamsAiNotification.Create("conversation-1", "ann", "Tell me when sales fall", null, "0 * * * *", Guid.NewGuid(), new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc));
            var repository = new Mock<ITeamsAiNotificationRepository>();
            // The same instance is returned on every tick, so state the scheduler writes on it,
            // such as LastResult, carries over to the second tick.
            repository.Setup(r => r.GetActive()).Returns(() => [notification]);
            var clock = new Mock<IClock>();
            clock.Setup(c => c.UtcNow).Returns(() => now);
            var evaluator = new Mock<ITeamsAiNotificationEvaluator>();
            // Every evaluation reports the condition as not met, with a message that is not the
            // one stored as LastResult.
            evaluator.Setup(e => e.Evaluate(notification, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new NotificationEvaluationResult(false, ["Sales are on target."], Array.Empty<CopilotImageAttachment>()));

            var builder = PortalContainer();
            builder.RegisterInstance(repository.Object).As<ITeamsAiNotificationRepository>();
            builder.RegisterInstance(Mock.Of<ITeamsAiNotificationSender>()).As<ITeamsAiNotificationSender>();
            builder.RegisterInstance(clock.Object).As<IClock>();
            builder.RegisterInstance(Mock.Of<ISystemSettingsStore>()).As<ISystemSettingsStore>();   // nothing stored: the settings' defaults
            builder.RegisterInstance(Mock.Of<IResourceProvider>()).As<IResourceProvider>();   // the monitored cube is not found: only the schedule triggers
            builder.RegisterInstance(Mock.Of<IDirectoryAccess>(d => d.GetPelvazoUser("ann", It.IsAny<CancellationToken>()) == Task.FromResult(new User("Ann", "Ann", "ann", "ann")))).As<IDirectoryAccess>();
            builder.RegisterInstance(evaluator.Object).As<ITeamsAiNotificationEvaluator>();
            var container = builder.Build();   // not disposed: the repeated tasks made beside this one were never started
            var scheduler = container.Resolve<IEnumerable<Lazy<IRepeatedTask>>>()
                .Select(t => { try { return t.Value; } catch (Autofac.Core.DependencyResolutionException) { return null; } })
                .OfType<TeamsAiNotificationSchedulerService>().Single();

            // The first tick, at 11:05, handles the 11:00 occurrence.
            await scheduler.EvaluateScheduledNotifications(CancellationToken.None);
            now = now.AddMinutes(15);   // the next tick, before the 12:00 occurrence
            // The second tick, at 11:20, finds nothing new: 11:00 has already been handled and
            // 12:00 has not come yet.
            await scheduler.EvaluateScheduledNotifications(CancellationToken.None);

            // A condition that was not met is not evaluated again for the same occurrence.
            evaluator.Verify(e => e.Evaluate(notification, It.IsAny<CancellationToken>()), Times.Once);
            // LastResult holds the fixed text "Condition not met" rather than the evaluator's
            // message.
            Assert.Equal("Condition not met", notification.LastResult);
        }

        [Fact]
        public async Task NamedSetDesignToolResolvesTheIdentifierTheModelSendsToTheStoredNamedSet()
        {
            var resources = new Mock<ISecureResourceService>();
            var builder = PortalContainer();
            builder.RegisterInstance(resources.Object).As<ISecureResourceService>();
            // The cube tools' cube definitions (read from SSAS through the portal's cache) are a host here.
            builder.RegisterInstance(Mock.Of<Pelvazo.Query.ICubeDefinitionFactory>()).As<Pelvazo.Query.ICubeDefinitionFactory>();
            // This container is disposed at the end of the test, unlike the others, which leave
            // their repeated tasks unstarted.
            using var container = builder.Build();
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();   // as the portal's start does
            var namedSet = new PelvazoNamedSet { DisplayFolder = new LocalizableString("Top customers") };
            namedSet.Properties.Name = new LocalizableString("Best 10");
            // The tool provider maps a function name and a copilot context to an AIFunction bound
            // to that context's user.
            var tools = container.Resolve<ICopilotToolProvider>();
            var context = new CopilotContext { User = new User("Ann", "Ann", "ann", "ann") };
            // Read with the copilot context's user: access is checked for the one who asked.
            resources.Setup(r => r.GetResourceForRead(namedSet.Properties.Id, context.User)).Returns(namedSet);
            // The display name is built from these properties, read with the same user.
            resources.Setup(r => r.GetResourceProperties(namedSet.Properties.Id, context.User)).Returns(namedSet.Properties);
            // The argument is a JSON element carrying the resource id as a string, the form in
            // which the model sends it.
            var call = new FunctionCallContent("call-1", "GetNamedSetDesign", new AIFunctionArguments
            {
                ["namedSet"] = JsonDocument.Parse($"{{\"resourceId\":\"{namedSet.Properties.Id}\"}}").RootElement
            });

            // The call's arguments are copied into a fresh AIFunctionArguments, and the function
            // is looked up by the call's name.
            var result = await tools.GetAIFunction(call.Name, context)!.InvokeAsync(new AIFunctionArguments(call.Arguments));

            // The design is serialized with camel-cased property names, so the display folder
            // appears as "displayFolder".
            Assert.Contains("\"displayFolder\":\"Top customers\"", JsonSerializer.Serialize(result));
            // The display name uses the named set's name, "Best 10", read from the stored
            // properties.
            Assert.Equal("Reading the design of named set Best 10", tools.GetDisplayName(call, context));
            // A new Guid has no setup, so the loose mock's lookup returns null and the tool must
            // throw InvalidToolUsageException.
            await Assert.ThrowsAsync<InvalidToolUsageException>(async () => await tools.GetAIFunction(call.Name, context)!.InvokeAsync(new AIFunctionArguments
            {
                ["namedSet"] = JsonDocument.Parse($"{{\"resourceId\":\"{Guid.NewGuid()}\"}}").RootElement
            }));
        }
    }
}
