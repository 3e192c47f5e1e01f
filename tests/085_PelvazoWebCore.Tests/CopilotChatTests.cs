/*
 * Runs the chat pipeline end to end against a local HTTP listener that answers with a fixed JSON
 * body. The first test builds a client from CopilotStorage and CopilotClientProvider over a
 * Generic provider configuration and sends a user prompt with the system instructions and the
 * report tools. It then inspects the JSON the listener captured and the parsed reply. Next it
 * invokes the returned tool call itself, which patches ReportTools.Current, and checks that the
 * tool request was appended to the in-memory conversation. The second test checks that a 401 reply
 * surfaces as an HttpRequestException carrying the status and the host's message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.JsonPatching;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using Microsoft.Extensions.AI;
using Pelvazo.Time;
using Pelvazo.Web.Core.Copilot;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class CopilotChatTests
    {
        /// <summary>
        /// Record patched by the tool; the canned call targets the path /title, and the final
        /// assertion expects that to reach Title.
        /// </summary>
        public record Report(string Title);

        /// <summary>
        /// Tool source with one tool. The Func cast fixes the delegate's parameters, a context and
        /// a patch array, and the host is expected to receive a "patch" parameter whose op enum
        /// includes "replace".
        /// </summary>
        private class ReportTools : ICopilotToolSource
        {
            /// <summary>
            /// Mutable field so the tool can replace the record; starts as "Q1" and must read "Q2"
            /// after the call.
            /// </summary>
            public Report Current = new("Q1");

            public CopilotTool[] Tools =>
            [
                new((Func<CopilotContext, JsonPatchOperation[], string>)PatchReport) { Caption = (_, _) => "Patch", Description = "Patches the open report." }
            ];

            private string PatchReport(CopilotContext context, JsonPatchOperation[] patch)
            {
                // The patched record is assigned back, because Current is what the test reads
                // afterwards.
                Current = new CopilotModelPatcher().ApplyPatch(Current, patch);
                return "OK";
            }
        }

        /// <summary>
        /// Points the Generic provider at the listener; ApiKey and Model come back in the captured
        /// request as the Bearer header and the "model" field.
        /// </summary>
        private class Configured(string endpoint) : ICopilotModelProvider
        {
            public CopilotConfiguration ConfiguredProviders() => new()
            {
                ModelProvider = CopilotModelProvider.Generic,
                Generic = new CopilotModelProviderConfiguration { ApiKey = "test-key", Model = "test-model", Endpoint = endpoint },
            };
        }

        /// <summary>
        /// Keeps every appended entry in one list and ignores user and conversation id, so the test
        /// can find the tool-request entry the storage layer writes; MessageExists always answers
        /// false.
        /// </summary>
        private class Conversation : IChatMessageRepository
        {
            public readonly List<ConversationEntry> Stored = new();
            public IReadOnlyList<ChatSession> GetUserSessions(User user) => [];
            public IReadOnlyList<ConversationEntry> GetEntries(User user, Guid conversationId) => Stored;
            public bool MessageExists(User user, Guid conversationId, string messageId) => false;
            public void AppendMessages(User user, Guid conversationId, IReadOnlyList<ConversationEntry> messages) => Stored.AddRange(messages);
            public void CreateBranch(User user, Guid conversationId, ConversationEntry message) { }
            public void UpdateSessionPin(User user, Guid conversationId, bool pinned) { }
        }

        /// <summary>A language-model host on 127.0.0.1 that answers one request with a canned reply.</summary>
        internal sealed class CannedHost : IDisposable
        {
            private readonly HttpListener _listener = new();
            public readonly string Endpoint;
            public readonly Task<(string Body, string Authorization)> Request;

            /// <summary>
            /// Port 0 makes the operating system pick a free loopback port. The probe is stopped
            /// before HttpListener registers that port under the /v1/ prefix, which the client then
            /// uses as its base endpoint.
            /// </summary>
            public CannedHost(string reply, int status = 200)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Endpoint = $"http://127.0.0.1:{port}/v1/";
                _listener.Prefixes.Add(Endpoint);
                _listener.Start();
                // Serves only the first request, in the background. It reads the whole body,
                // writes the reply with the given status and a JSON content type, closes the
                // response, and then completes with the body and the Authorization header so the
                // test can await what was sent.
                Request = Task.Run(async () =>
                {
                    var context = await _listener.GetContextAsync();
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    return (body, context.Request.Headers["Authorization"]);
                });
            }

            /// <summary>
            /// Closing the listener releases the registered prefix and port.
            /// </summary>
            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// Chat-completions-shaped reply with finish_reason tool_calls and one call to PatchReport;
        /// its arguments are a JSON string holding a patch that replaces /title with "Q2", and
        /// usage totals 60 tokens, which the test checks.
        /// </summary>
        private const string ToolCallReply = """
            {"id":"chatcmpl-1","choices":[{"finish_reason":"tool_calls","message":{"role":"assistant","content":null,"tool_calls":[
              {"id":"call_1","type":"function","function":{"name":"PatchReport","arguments":"{\"patch\":[{\"op\":\"replace\",\"path\":\"/title\",\"value\":\"Q2\"}]}"}}]}}],
             "usage":{"prompt_tokens":50,"completion_tokens":10,"total_tokens":60}}
            """;

        [Fact]
        public async Task The_prompt_and_tools_go_to_the_configured_host_its_stored_tool_call_patches_the_model()
        {
            var reports = new ReportTools();
            var tools = new CopilotToolProvider([reports]);
            var context = new CopilotContext { User = new User("Ann", "Ann", "ann", "ann") };
            var prompts = new AgentSystemPrompts("You edit reports.", string.Empty);
            using var host = new CannedHost(ToolCallReply);
            var conversation = new Conversation();
            // ConversationStorage wraps the chat client so that messages go to the conversation
            // repository under the stored id. The with-expression gives that call a copy of the
            // context with a fresh id and leaves the original for the tool calls.
            var client = new CopilotStorage(conversation, tools, new Clock()).ConversationStorage(
                new CopilotClientProvider(new Configured(host.Endpoint)).ForChat(), context with { StoredConversationId = Guid.NewGuid() });

            var response = await client.GetResponseAsync([new ChatMessage(ChatRole.User, "Rename the report to Q2")],
                new ChatOptions { Instructions = prompts.SystemPrompt, Tools = [.. tools.AIFunctionsForRequest(context)] });

            // Awaiting Request yields what reached the listener, so the assertions below check the
            // wire format: the instructions become message 0 and the user prompt message 1.
            var (body, authorization) = await host.Request;
            var sent = JsonNode.Parse(body)!;
            Assert.Equal("Bearer test-key", authorization);
            Assert.Equal("test-model", (string)sent["model"]!);
            Assert.Equal("You edit reports.", (string)sent["messages"]![0]!["content"]!);
            Assert.Equal("Rename the report to Q2", (string)sent["messages"]![1]!["content"]!);
            var function = sent["tools"]![0]!["function"]!;
            Assert.Equal("PatchReport", (string)function["name"]!);
            // Only requires "replace" to be among the enum values of the op schema, not the exact
            // set.
            Assert.Contains("replace", function["parameters"]!["properties"]!["patch"]!["items"]!["properties"]!["op"]!["enum"]!.AsArray().Select(v => (string)v!));

            Assert.Equal(ChatFinishReason.ToolCalls, response.FinishReason);
            Assert.Equal(60, response.Usage!.TotalTokenCount);
            // Exactly one function call is expected across all reply messages; Single throws
            // otherwise.
            var call = response.Messages.SelectMany(m => m.Contents).OfType<FunctionCallContent>().Single();
            // The client does not run the tool. The test looks it up by name, invokes it with the
            // parsed arguments, and PatchReport answers "OK".
            Assert.Equal("OK", (await tools.GetAIFunction(call.Name, context)!.InvokeAsync(new AIFunctionArguments(call.Arguments)))!.ToString());
            Assert.Equal("Q2", reports.Current.Title);
            // The stored tool-request entry must carry the tool's Caption, "Patch", as its display
            // name.
            Assert.Equal("Patch", conversation.Stored.Single(e => e.ContentType == MessageContentType.ToolRequest).ToolDisplayName);
        }

        [Fact]
        public async Task A_host_error_is_reported_with_its_status()
        {
            // Answers 401 with an error body whose message the exception is expected to include.
            using var host = new CannedHost(@"{""error"":{""message"":""Incorrect API key""}}", 401);
            var client = new CopilotClientProvider(new Configured(host.Endpoint)).ForSummarizing();
            var error = await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(() => client.GetResponseAsync([new ChatMessage(ChatRole.User, "Hi")]));
            Assert.Contains("401", error.Message);
            Assert.Contains("Incorrect API key", error.Message);
        }
    }
}
