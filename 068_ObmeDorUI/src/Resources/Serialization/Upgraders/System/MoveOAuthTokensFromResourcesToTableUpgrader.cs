/*
 * A system upgrader tied to database version 52 moves OAuth tokens out of non-deleted
 * DataSourceOAuthTokensResource resources into the OAuthTokens table. Upgrade opens a data
 * context, reads those resources and inserts one OAuthTokens row per distinct authentication id.
 * It then queues the resources for deletion and writes everything with one SubmitChanges. Each row
 * joins three sources: tokens from IOAuthTokenResourceXmlParser, the last authorized settings and
 * version from the same resource's compressed JSON, and the parent resource's PackageId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.System
{
    [SingleInstance(As = new []{typeof(ISystemUpgrader)})]
    public class MoveOAuthTokensFromResourcesToTableUpgrader : ISystemUpgrader
    {
        private ZentaRelConnector _connector;
        private readonly IOAuthTokenResourceXmlParser _oAuthTokenResourceXmlParser;

        public MoveOAuthTokensFromResourcesToTableUpgrader(ZentaRelConnector connector,
            IOAuthTokenResourceXmlParser oAuthTokenResourceXmlParser)
        {
            _connector = connector;
            _oAuthTokenResourceXmlParser = oAuthTokenResourceXmlParser;
        }

        public int FromDatabaseVersion => 52;

        public void Upgrade()
        {
            using var context = _connector.FetchContext();
            var tokenResources = context.Resources.Where(r =>
                r.ResourceType == "DataSourceOAuthTokensResource" && !r.Deleted);

            // The query is materialized into a list for the copy. The deletions on the next line
            // enumerate the query a second time.
            this.MoveTokensToOAuthTable(context, tokenResources.AsEnumerable().ToList());
            tokenResources.ForEach(r => context.Resources.DeleteOnSubmit(r));
            // Inserts and deletes are only queued until here, so an exception while parsing any
            // resource means nothing is written.
            context.SubmitChanges();
        }

        private void MoveTokensToOAuthTable(PelvazoDBDataContext context,
            IEnumerable<Resource> tokenResources)
        {
            // The parent lookup and settings parse run once per resource, then fan out to one item
            // per named token set. DistinctBy keeps the first item for each AuthenticationId, so a
            // duplicate id in a later resource gives no row.
            tokenResources.Select(tokenResource => new
                {
                    TokenResource = tokenResource,
                    DataSourceType = DataSourceType(context, tokenResource),
                    AuthenticatedSettings = AuthenticatedSettingsAndVersionFromResourceXml(tokenResource),
                })
                .SelectMany(r => _oAuthTokenResourceXmlParser.OAuthTokensFromResourceXml(r.TokenResource.ResourceXml)
                    .Select(tokens => new
                    {
                        Tokens = tokens,
                        r.DataSourceType,
                        r.AuthenticatedSettings
                    }))
                .DistinctBy(t => t.Tokens.Value.AuthenticationId)
                .ForEach(t =>
                    context.OAuthTokens.InsertOnSubmit(new OAuthTokens
                    {
                        Id = t.Tokens.Value.AuthenticationId,
                        AccessToken = t.Tokens.Value.AccessToken,
                        AccessTokenExpiresInSeconds = t.Tokens.Value.AccessTokenExpiresInSeconds,
                        RefreshToken = t.Tokens.Value.RefreshToken,
                        RefreshTokenExpiresInSeconds =  t.Tokens.Value.RefreshTokenExpiresInSeconds,
                        AuthenticatedUser = t.Tokens.Value.AuthenticatedUser,
                        ReceivedTime = t.Tokens.Value.ReceivedTime,
                        AuthenticatedSettings = t.AuthenticatedSettings.SettingCollection.PelvazoToPersistedJson(),
                        OAuthVersion = t.AuthenticatedSettings.OAuthVersion.ToString(),
                        CreatedAt = t.Tokens.Value.AuthorizedTime,
                        CreatedBy = "UNKNOWN", // System upgrade so no actual authenticator
                        TokenName = t.Tokens.Key,
                        ResourceType = t.DataSourceType,
                        AuthenticationStatus = "Granted"
                    }));
        }

        // Reads ExtendedProperties (namespaced), then DataSourceResourceProperties, then PackageId
        // (no namespace) from the parent's properties. A missing parent or element yields
        // "UNKNOWN".
        private static string DataSourceType(PelvazoDBDataContext context, Resource tokenResource)
        {
            return context.Resources.Where(r => r.ResourceId == tokenResource.ParentId).SingleOrDefaultIfMore()
                ?.ResourceProperties.Element(XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource") + "ExtendedProperties")
                ?.Element("DataSourceResourceProperties")?.Element("PackageId")?.Value ?? "UNKNOWN";
        }

        private static AuthenticatedSettingsAndVersion AuthenticatedSettingsAndVersionFromResourceXml(
            Resource resource)
        {
            // JsonString holds GZip-compressed JSON; a missing element throws at runtime despite
            // the null-forgiving operator.
            var json = JObject.Parse(resource.ResourceXml.Element("JsonString")!.Value.GZipDecompressString());
            return AuthenticatedSettingsAndVersionFromJson(json);
        }

        private static AuthenticatedSettingsAndVersion AuthenticatedSettingsAndVersionFromJson(
            JObject resourceData)
        {
            // LastAuthorizedVersion must be a version string such as "2.0". OAuthSettings is
            // re-serialized to text and read back as a setting collection, and missing keys throw.
            var oAuthVersion =
                Version.Parse(resourceData["LastAuthorizedSettings"]!.Value<string>("LastAuthorizedVersion")!);
            var settings = ((resourceData["LastAuthorizedSettings"]!["OAuthSettings"])!.ToString())
                .PelvazoFromPersistedJson<SDataSourceSettingCollection>();
            return new AuthenticatedSettingsAndVersion(oAuthVersion, settings);
        }

        private record AuthenticatedSettingsAndVersion(Version OAuthVersion,
            SDataSourceSettingCollection SettingCollection);
    }
}
