/*
 * Answers two questions: which file extensions can become blob resources, and which blob type fits
 * a given extension and MIME type pair. On first use it creates one instance of each registered
 * resource type that derives from Blob. It then reads each instance's SupportedTypeMappings and
 * keeps the instances for the lifetime of this single instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources.Blobs
{
    [SingleInstance(As = [typeof(ISupportedBlobs)])]
    public class SupportedBlobs : ISupportedBlobs
    {
        private readonly IResourceTypeInfoManager _resourceTypeInfo;
        private readonly Lazy<IReadOnlyCollection<Blob>> _representativeBlobs;

        public SupportedBlobs(IResourceTypeInfoManager resourceTypeInfo)
        {
            // The factory reads _resourceTypeInfo only when Value is first used, so assigning the
            // field after creating the Lazy is fine.
            _representativeBlobs = new Lazy<IReadOnlyCollection<Blob>>(CreateBlobRepresentatives);
            _resourceTypeInfo = resourceTypeInfo;
        }

        public IEnumerable<FileExtension> SupportedExtensions()
        {
            return _representativeBlobs.Value.SelectMany(b => b.SupportedTypeMappings.Select(m => m.Extension));
        }

        public Type MatchingBlobType(FileExtension extension, string mimeType)
        {
            // Extension and MIME type must match within the same mapping, and the first matching
            // blob wins. For example, .json with application/json gives JsonBlob, while .json with
            // text/plain gives null.
            return _representativeBlobs.Value.FirstOrDefault(b =>
                b.SupportedTypeMappings.Any(m => m.Extension == extension && m.MimeType == mimeType))?.GetType();
        }

        private IReadOnlyCollection<Blob> CreateBlobRepresentatives()
        {
            // Activator.CreateInstance needs a public parameterless constructor on each type. Blob
            // itself is excluded because IsSubclassOf is false for the type itself.
            return _resourceTypeInfo.ResourceTypes
                .Where(t => t.IsSubclassOf(typeof(Blob)))
                .Select(Activator.CreateInstance)
                .Cast<Blob>().ToList();
        }
    }
}
