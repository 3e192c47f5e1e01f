/*
 * Resolves the copilot bot from the real portal container, with the host's services and the chat
 * client replaced by mocks, and sends one chat question. The bot must run the tool the model asks
 * for, hand the result back, and return the model's final text. ScriptedModel replies from the
 * messages alone: with no function result yet it asks for the resource URL tool, and once a result
 * is present it answers with text built from it. Only one resource id is copilot-enabled and has a
 * portal URL.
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
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Copilot;
using GarmeFen.Presentation.CellSets;
using Microsoft.Extensions.AI;
using Moq;
using Pelvazo.Web.Core.Api;
using Xunit;
using ICopilotClientProvider = Pelvazo.Web.Core.Copilot.ICopilotClientProvider;
using Role = GarmeFen.Core.Copilot.Role;
using TextContent = GarmeFen.Core.Copilot.TextContent;

namespace GarmeFen.Portal.Tests
{
    public class CopilotBotTests
    {
        /// <summary>
        /// The language model (a host): asks for the resource URL tool first, then answers with the tool's result.
        /// </summary>
        private class ScriptedModel(Guid resourceId) : IChatClient
        {
            public Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
            {
                // The first call sees no result and asks for GetCopilotResourceUrl with resourceId
                // as a JSON string. Single throws unless exactly one offered tool has that name.
                // The next call quotes the last function result.
                var toolResult = messages.SelectMany(m => m.Contents).OfType<FunctionResultContent>().LastOrDefault();
                var answer = toolResult == null
                    ? new ChatMessage(ChatRole.Assistant, [new FunctionCallContent("call-1", options!.Tools!.Single(t => t.Name == "GetCopilotResourceUrl").Name,
                        new Dictionary<string, object?> { ["resourceId"] = JsonDocument.Parse($"\"{resourceId}\"").RootElement })])
                    : new ChatMessage(ChatRole.Assistant, $"Open it here: {toolResult.Result}");
                return Task.FromResult(new ChatResponse(answer));
            }

            /// <summary>
            /// Streaming throws, so the bot must use GetResponseAsync for this run to pass.
            /// </summary>
            public IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
                => throw new NotSupportedException();

            public object? GetService(Type serviceType, object? serviceKey = null) => null;

            public void Dispose()
            {
            }
        }

        [Fact]
        public async Task ChatBotRunsTheToolTheModelAsksForAndAnswersWithItsResult()
        {
            var enabled = Guid.NewGuid();
            var resources = Mock.Of<IUserResourceService>(r => r.GetResourceProperties(enabled) == new ResourceProperties { Id = enabled, CopilotEnabled = true });
            var urls = Mock.Of<IResourceUrlResolver>(u => u.Portal(enabled) == "https://portal/resource/" + enabled);
            var model = new ScriptedModel(enabled);

            // Sets the app domain's ".appPath" data to the folder three levels above the test's
            // base directory, before the container is built.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // The cube tools' cube definitions (read from SSAS through the portal's cache) are a host here.
            builder.RegisterInstance(Mock.Of<Pelvazo.Query.ICubeDefinitionFactory>()).As<Pelvazo.Query.ICubeDefinitionFactory>();
            // The modeller's tools read the request's organization, which the portal resolves per request.
            builder.RegisterInstance(Mock.Of<IOrganizationSource>()).As<IOrganizationSource>();
            builder.RegisterInstance(resources).As<IUserResourceService>();
            builder.RegisterInstance(urls).As<IResourceUrlResolver>();
            builder.RegisterInstance(Mock.Of<IPersistenceManager>()).As<IPersistenceManager>();
            builder.RegisterInstance(Mock.Of<ICellSetResultBuilder>()).As<ICellSetResultBuilder>();
            builder.RegisterInstance(Mock.Of<IResourceOrganizationResolver>()).As<IResourceOrganizationResolver>();
            builder.RegisterInstance(Mock.Of<IUserProvider>(u => u.User == new User("Ann", "Ann", "ann", "ann"))).As<IUserProvider>();
            // The provider hands out the scripted model whatever name is asked for.
            builder.RegisterInstance(Mock.Of<ICopilotClientProvider>(p => p.ForChat(It.IsAny<string>()) == model)).As<ICopilotClientProvider>();
            using var container = builder.Build();

            var response = await container.Resolve<ICopilotBot>().Handle(new CopilotBotRequest
            {
                BotMode = CopilotMode.Chat,
                Messages = [new Message(Role.User, [new TextContent { Text = "Where do I open the sales report?" }])],
            }, CancellationToken.None);

            // Exactly one message comes back. The URL appears in double quotes, as the function
            // result is rendered when handed back to the model.
            Assert.Equal([$"Open it here: \"https://portal/resource/{enabled}\""], response.Messages);
        }
    }
}
