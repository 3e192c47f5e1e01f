/*
 * Collects the tools from every injected tool source into one registry keyed by tool name, and
 * turns them into AIFunction objects for chat requests. For each request, tools are filtered by
 * their ShouldInclude check and converted under a shared lock. Each conversion binds context
 * parameters directly and uses a generated schema that hides those parameters from the model. The
 * other lookups (caption, cache key, retention policy, approval text) find the tool by name and
 * forward to it. The class is registered as a single instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using Serilog;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources.Serialization;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Copilot;

[SingleInstance(As = [typeof(ICopilotToolProvider)])]
public class CopilotToolProvider : ICopilotToolProvider
{
    private readonly Dictionary<string, CopilotTool> _tools;

    public CopilotToolProvider(IEnumerable<ICopilotToolSource> toolSources)
    {
        // Keys are compared case-insensitively, so two sources offering "Search" and "search" make
        // ToDictionary throw ArgumentException while the provider is being constructed.
        _tools = toolSources.SelectMany((ICopilotToolSource s) => s.Tools).ToDictionary((CopilotTool tool) => tool.ToolName, StringComparer.OrdinalIgnoreCase);
    }

    public IReadOnlyCollection<CopilotTool> AllTools => _tools.Values;

    public AIFunction[] AIFunctionsForRequest(CopilotContext context)
    {
        return _tools.Values.Where((CopilotTool tool) => tool.ShouldInclude(context)).Select((CopilotTool tool) => CreateAIFunction(tool, context)).ToArray();
    }

    public AIFunction GetAIFunction(string toolName, CopilotContext context)
    {
        var tool = _tools.Get(toolName);
        // A name that finds no tool yields null rather than an exception, unlike the indexer-based
        // lookups below.
        return tool == null ? null : CreateAIFunction(tool, context);
    }

    public string GetDisplayName(FunctionCallContent toolCall, CopilotContext context)
    {
        // The indexer throws KeyNotFoundException for an unknown tool name; no fallback caption is
        // produced.
        return _tools[toolCall.Name].Caption(toolCall, context);
    }

    /// <remarks>
    /// Do not modify the signature of this function. `CopilotLogged.GenerateVerboseAfterMessageContent()` uses
    /// reflection to locate this method.
    /// </remarks>
    public string GetCacheInvalidationKey(FunctionCallContent toolCall, CopilotContext context)
    {
        try
        {
            return _tools[toolCall.Name].CacheInvalidationKey(toolCall, context);
        }
        catch (InvalidToolUsageException)
        {
            // Only InvalidToolUsageException becomes an empty key; an unknown tool name still
            // throws KeyNotFoundException from the indexer.
            return string.Empty;
        }
    }

    public ToolRetentionPolicy ToolResultRetentionPolicy(string toolName)
    {
        return _tools[toolName].RetentionPolicy;
    }

    public string GetApprovalRequestMessage(FunctionCallContent toolCall, CopilotContext context)
    {
        return _tools[toolCall.Name].ApprovalRequestMessage(toolCall, context);
    }

    private static AIFunction CreateAIFunction(CopilotTool tool, CopilotContext context)
    {
        // Multiple threads can call CreateAIFunction simultaneously, but are attempting to modify shared
        // function parameters.  This results in unexpected errors, so we lock it.
        lock (FunctionCreateMutex)
        {
            var options = JsonSerializationOptions.ForCopilot;

            var createdFunction = new CustomSchemaAIFunction(
                AIFunctionFactory.Create(tool.Function, FunctionFactoryOptions(context, options, tool.Description)),
                tool.Function.Method,
                options);

            // Approval wrapping happens only when the tool defines an approval message and neither
            // the global switch nor the context's auto-approve flag turns it off.
            return tool.ApprovalRequestMessage == null
                   || WebCoreSwitch.NoToolCallApproval.Enabled
                   || context.AutoApproveTools
                       ? createdFunction
                       : new ApprovalRequiredAIFunction(createdFunction);
        }
    }

    private static AIFunctionFactoryOptions FunctionFactoryOptions(
        CopilotContext context,
        JsonSerializerOptions serializationOptions,
        string            description)
    {
        return new AIFunctionFactoryOptions
        {
            Description = description,
            ConfigureParameterBinding = param =>
            {
                // CopilotContext parameters receive the context captured for this request and are
                // never exposed to the model.
                if (IsCopilotContextParameter(param))
                {
                    return new AIFunctionFactoryOptions.ParameterBindingOptions
                    {
                        BindParameter = (_, _) => context,
                        ExcludeFromSchema = true,
                    };
                }

                if (IsCopilotFunctionCallContextParameter(param))
                {
                    // The per-call context must be placed in the invocation's Context under the
                    // key "CopilotToolCallContext"; if it is absent or has the wrong type, binding
                    // throws ArgumentException.
                    return new AIFunctionFactoryOptions.ParameterBindingOptions
                    {
                        BindParameter = (_, args) => args.Context[nameof(CopilotToolCallContext)] as CopilotToolCallContext ?? throw new ArgumentException(),
                        ExcludeFromSchema = true,
                    };
                }

                // Returning default leaves every other parameter to the factory's normal argument
                // binding.
                return default;
            },
            SerializerOptions = serializationOptions,
        };
    }

    private static bool ShouldIncludeParameterInSchema(ParameterInfo parameter)
    {
        // Excludes the parameters the runtime supplies itself, so the custom schema lists only
        // arguments the model must send.
        return !IsCopilotContextParameter(parameter)
               && !IsCopilotFunctionCallContextParameter(parameter)
               && parameter.ParameterType != typeof(CancellationToken)
               && parameter.ParameterType != typeof(AIFunctionArguments);
    }

    private static bool IsCopilotContextParameter(ParameterInfo parameter)
    {
        return parameter.ParameterType == typeof(CopilotContext);
    }

    private static bool IsCopilotFunctionCallContextParameter(ParameterInfo parameter)
    {
        return parameter.ParameterType == typeof(CopilotToolCallContext);
    }

    private class CustomSchemaAIFunction : DelegatingAIFunction
    {
        /// <summary>
        /// Shared across all instances, so each method's input schema is built at most once;
        /// serializer options from the first caller for a method are the ones captured.
        /// </summary>
        private static readonly ConcurrentDictionary<MethodInfo, Lazy<JsonElement>> InputSchemas = new();


        private readonly Lazy<JsonElement>      _inputSchema;
        private readonly Lazy<JsonElement?>     _returnSchema;

        public CustomSchemaAIFunction(AIFunction innerFunction, MethodInfo method, JsonSerializerOptions serializerOptions)
            : base(innerFunction)
        {
            _inputSchema  = InputSchemas.GetOrAdd(method, (key) => new Lazy<JsonElement>(() => CopilotJsonSchemaGenerator.CreateInputSchema(key.GetParameters().Where(ShouldIncludeParameterInSchema), serializerOptions)));
            // The return schema is not cached across instances and is generated lazily on first
            // read of ReturnJsonSchema.
            _returnSchema = new Lazy<JsonElement?>(() => CopilotJsonSchemaGenerator.CreateReturnSchema(method, serializerOptions));
        }

        public override JsonElement                 JsonSchema => _inputSchema.Value;
        public override JsonElement?                ReturnJsonSchema => _returnSchema.Value;
    }

    /// <summary>
    /// Static, so the lock covers every function creation in the process, not just one provider.
    /// </summary>
    private static readonly object FunctionCreateMutex = new object();
}
