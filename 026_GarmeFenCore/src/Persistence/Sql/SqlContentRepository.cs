using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GalveDor.Core.ContentModels.V2;
using GarmeFen.Core.Contents;
using Newtonsoft.Json;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The installed content versions (dbo.InstalledContent) in the portal database: each install gets a new id; the
    /// content's and the version's metadata are kept as JSON beside the type name, content key and version they are
    /// looked up by (the newest install where one version was installed twice); the content is built from its bytes by
    /// its content type's builder.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IContentRepository) })]
    public class SqlContentRepository : IContentRepository
    {
        private const string DeleteSql = "DELETE FROM [dbo].[InstalledContent] WHERE [Id] = {0}";

        private readonly ZentaRelConnector _zentaRelConnector;
        private readonly IInstalledContentBuilder _installedContentBuilder;

        public SqlContentRepository(ZentaRelConnector zentaRelConnector, IInstalledContentBuilder installedContentBuilder)
        {
            _zentaRelConnector = zentaRelConnector;
            _installedContentBuilder = installedContentBuilder;
        }

        public InstalledContentId InstallContentVersion(ContentMetadata contentMetadataJson, ContentVersionMetadata versionMetadataJson, byte[] contentBinaryData)
        {
            var installedContentId = new InstalledContentId(Guid.NewGuid());
            using var context = _zentaRelConnector.FetchContext();
            context.InstalledContents.InsertOnSubmit(new StoredContent
            {
                Id = installedContentId.Value,
                Type = contentMetadataJson.Type,
                ContentKey = contentMetadataJson.ContentKey,
                Version = versionMetadataJson.Version,
                ContentMetadataJson = JsonConvert.SerializeObject(contentMetadataJson),
                VersionMetadataJson = JsonConvert.SerializeObject(versionMetadataJson),
                InstalledAt = DateTimeOffset.Now,
                Data = contentBinaryData
            });
            context.SubmitChanges();
            return installedContentId;
        }

        public IEnumerable<InstalledContent> GetInstalledContents(string typeName)
        {
            using var context = _zentaRelConnector.FetchContext();
            return context.InstalledContents.Where(c => c.Type == typeName).OrderBy(c => c.InstalledAt).ToList()
                .Select(Build).ToList();
        }

        public InstalledContent GetInstalledContent(InstalledContentId installedContentId)
        {
            using var context = _zentaRelConnector.FetchContext();
            var stored = context.InstalledContents.SingleOrDefault(c => c.Id == installedContentId.Value);
            return stored == null ? null : Build(stored);
        }

        public IEnumerable<InstalledContentMetadata> GetAllInstalledContentMetadata()
        {
            using var context = _zentaRelConnector.FetchContext();
            return Metadata(context.InstalledContents.OrderBy(c => c.InstalledAt));
        }

        public InstalledContentMetadata GetInstalledContentMetadata(string typeName, string contentKey, string version)
        {
            using var context = _zentaRelConnector.FetchContext();
            var installs = context.InstalledContents.Where(c => c.Type == typeName && c.ContentKey == contentKey && c.Version == version);
            return Metadata(installs.OrderByDescending(c => c.InstalledAt).Take(1)).FirstOrDefault();
        }

        public void UninstallContent(InstalledContentId installedContentId)
        {
            using var context = _zentaRelConnector.FetchContext();
            context.ExecuteCommand(DeleteSql, installedContentId.Value);
        }

        // The metadata columns only: listing the installs doesn't read their content.
        private static List<InstalledContentMetadata> Metadata(IQueryable<StoredContent> installs)
            => installs.Select(c => new { c.Id, c.ContentMetadataJson, c.VersionMetadataJson }).AsEnumerable()
                .Select(c => ToMetadata(c.Id, c.ContentMetadataJson, c.VersionMetadataJson)).ToList();

        private InstalledContent Build(StoredContent stored)
        {
            var metadata = ToMetadata(stored.Id, stored.ContentMetadataJson, stored.VersionMetadataJson);
            return _installedContentBuilder.Build(stored.Type, metadata.InstalledContentId, stored.Data, metadata);
        }

        private static InstalledContentMetadata ToMetadata(Guid id, string contentMetadataJson, string versionMetadataJson) => new InstalledContentMetadata
        {
            InstalledContentId = new InstalledContentId(id),
            ContentMetadata = JsonConvert.DeserializeObject<ContentMetadata>(contentMetadataJson),
            VersionMetadata = JsonConvert.DeserializeObject<ContentVersionMetadata>(versionMetadataJson)
        };
    }
}
