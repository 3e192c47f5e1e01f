/*
 * Reshapes serialized SProcessScript JSON so that each pipeline reference becomes an object with
 * PipelineReference and ScriptModifiesPipeline set to false. This applies to the statement's
 * Tokens list and, when present, to ExplicitPipelineDependencies. The statement is retyped as
 * SProcessScriptSqlStatement, and its converted list is moved from Tokens to PipelineTokens.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using System;
using System.Linq;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R21;

public class FromV2015P0R20ProcessScriptPipelineDependenciesUpgrader : IJObjectUpgrader
{
    public Version FromVersion { get { return LegacyModellerVersion.V2015P0R20; } }
    public Version ToVersion { get { return LegacyModellerVersion.V2015P0R21; } }

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Statement is required. ExplicitPipelineDependencies is optional and only converted when
        // present.
        UpdateSqlStatement(json.ValueAs<JsonObject>("Statement"));

        JsonObject explicitDependencies = json.SafeValueAs<JsonObject>("ExplicitPipelineDependencies");
        if (explicitDependencies != null)
        {
            ConvertPipelineReferenceListToProcessScriptPipelineReferenceList(explicitDependencies);
        }
    }

    private static void UpdateSqlStatement(JsonObject sqlStatementToken)
    {
        sqlStatementToken["$type"] = "ObmeDor.SerializationModel.SProcessScriptSqlStatement, " +
                                     "ObmeDor.SerializationModel";

        // The list is converted before the rename, so PipelineTokens receives the already-wrapped
        // references.
        ConvertPipelineReferenceListToProcessScriptPipelineReferenceList(
            sqlStatementToken.ValueAs<JsonObject>("Tokens"));

        // The object that Remove hands back becomes PipelineTokens. Tokens is then written back as
        // an explicit null rather than left absent.
        sqlStatementToken["PipelineTokens"] = sqlStatementToken.Remove("Tokens");
        sqlStatementToken["Tokens"] = null;
    }

    /// <summary>
    /// The list object is rewritten in place, keeping element count and order. For example,
    /// [{ResourceId, Name}] becomes [{PipelineReference: {ResourceId, Name},
    /// ScriptModifiesPipeline: false}], and $type names the new element type.
    /// </summary>
    private static void ConvertPipelineReferenceListToProcessScriptPipelineReferenceList(
        JsonObject pipelineReferenceListToken)
    {
        pipelineReferenceListToken["$type"] =
            "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SProcessScriptPipelineReference, " +
            "ObmeDor.SerializationModel]], mscorlib";

        var processScriptPipelinesTokens = new JsonArray(
            pipelineReferenceListToken
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .Select(ConvertPipelineReferenceToProcessScriptPipelineReference)
                .ToList());

        pipelineReferenceListToken["$values"] = processScriptPipelinesTokens;
    }

    /// <summary>
    /// Every existing reference starts with ScriptModifiesPipeline set to false.
    /// </summary>
    private static JsonObject ConvertPipelineReferenceToProcessScriptPipelineReference(object pipelineToken)
    {
        return new JsonObject
        {
            ["PipelineReference"] = pipelineToken,
            ["ScriptModifiesPipeline"] = false
        };
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SProcessScript, " +
                                     "ObmeDor.SerializationModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
