/*
 * Holds a resource whose content is localizable HTML, together with a dictionary of resource
 * references keyed by Guids. The HTML points into that dictionary through class tokens such as
 * "PelvazoResourceReference:{id}" or "PelvazoResourceLink:{id}". On pruning, two static parsers
 * read those ids from every culture's HTML, and storage entries that no culture names are removed.
 * The stored references also supply the required-reference list, missing-resource diagnosis, the
 * inline image list and the cube connections of calculated members and named sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using Pelvazo.IO;
using Pelvazo.Mdx;
using Pelvazo.Primitives;
using Pelvazo.Text;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.Diagnosis;
using Pelvazo.Query.Connections;
using GarmeFen.Core;

namespace GarmeFen.Resources.RichTextObjects
{
    /// <summary>
    /// <see cref="RichTextObject"/> is a resource which can be formatted as a web page.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(RichTextObjectTypeInfo))]
    [ResourceGranularity(ResourceGranularity.FolderType)]
    [DisplayTargets(DisplayTarget.Navigation)]
    public class RichTextObject : Resource, IHasPrintSettings, IPrintable, IFilterable, IHasCubeConnections, IDiagnosable
    {
        public PrintOptions PrintSettings { get; set; } = new PrintOptions();

        /// <summary>
        /// Backing store for ContentHtml. The initializer keeps it non-null, so the ContentHtml
        /// accessors can use its Value without a null check.
        /// </summary>
        public LocalizableString SerializedContentHtml { [ForXmlSerializationOnly] get; [ForXmlSerializationOnly] set; } = new LocalizableString();

        [XmlIgnore]
        public string ContentHtml
        {
            get { return SerializedContentHtml.Value; }
            set { SerializedContentHtml.Value = value; }
        }

        /// <summary>
        /// Each key is a fresh Guid that is written into an HTML class token. Because of this, one
        /// resource referenced twice gets two keys. An entry stays here after its token is deleted
        /// from the HTML, until RemoveUnusedResourceReferences runs.
        /// </summary>
        public SerializableDictionary<Guid, IResourceReference> ResourceReferenceStorage { get; [ForXmlSerializationOnly] set; } = new SerializableDictionary<Guid, IResourceReference>();

        [XmlIgnore]
        public List<IFilterProvider> FilterProviders { get; } = new List<IFilterProvider>();

        /// <summary>
        /// One parser looks for reference tokens and the other for link tokens. Both kinds of token
        /// name keys of ResourceReferenceStorage, so pruning must consult both parsers.
        /// </summary>
        private static readonly RichTextReferenceParser ResourceReferenceParser = new RichTextReferenceParser(PelvazoResourceReference);

        private static readonly RichTextReferenceParser ResourceLinkParser = new RichTextReferenceParser(PelvazoResourceLink);

        public const string PelvazoResourceId = "PelvazoResourceId";
        public const string PelvazoResourceReference = "PelvazoResourceReference";
        public const string PelvazoResourceLink = "PelvazoResourceLink";
        private const string PelvazoInsertPrefix = "Pelvazo";
        /// <summary>
        /// Matches any element whose class begins with "Pelvazo", which covers reference, link and id
        /// classes alike.
        /// </summary>
        public const string PelvazoInsertXPath = "//*[starts-with(@class, '" + PelvazoInsertPrefix + "')]";

        /// <summary>
        /// Group 1 keeps the braces. For "PelvazoResourceId:{x}", the capture is "{x}", and it
        /// stops at the first closing brace.
        /// </summary>
        public static System.Text.RegularExpressions.Regex PelvazoResourceIdRegex = new System.Text.RegularExpressions.Regex(PelvazoResourceId + ":({[^}]+})", System.Text.RegularExpressions.RegexOptions.Compiled);
        internal static string PelvazoResourceIdXPath = "//*[starts-with(@class, '" + PelvazoResourceId + "')]";

        public override void ApplyDefaults(GarmeFen.Core.Security.IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            // Runs after the base defaults, so a new object starts with empty HTML rather than
            // whatever the base left.
            ContentHtml = string.Empty;
        }

        #region RichText Reference Cleanup Helpers

        [XmlIgnore]
        public IEnumerable<ImageBlob> InlineImages
        {
            get
            {
                // Skips references that are not usable, and keeps only the targets that are image
                // blobs. ToList returns a snapshot, so later changes to the storage do not alter a
                // list that was already read.
                return ResourceReferenceStorage.Values.Where(r => r.IsUsable).Select(r => r.ResourceForRead)
                                                                              .OfType<ImageBlob>()
                                                                              .ToList();
            }
        }

        /// <summary>
        /// Removes any blobs from the ResourceReferenceStorage which are no longer used by the RichText container.
        /// </summary>
        public void RemoveUnusedResourceReferences()
        {
            // Ids may repeat across cultures and across the two token kinds. That is harmless,
            // because pruning only uses this list as the right side of Except.
            var usedResourceRefs = new List<Guid>();
            usedResourceRefs.AddRange(ResourceReferenceParser.Parse(SerializedContentHtml));
            usedResourceRefs.AddRange(ResourceLinkParser.Parse(SerializedContentHtml));

            PruneReferenceStorageToResourceIds(usedResourceRefs);
        }

        public void PruneReferenceStorageToResourceIds(IEnumerable<Guid> usedResourceReferenceIds)
        {
            // Removes every key that is absent from the given ids. An empty sequence therefore
            // clears the whole storage, and ids with no matching key have no effect.
            ResourceReferenceStorage.RemoveRange(ResourceReferenceStorage.Keys.Except(usedResourceReferenceIds));
        }

        #endregion

        #region IHasCubeConnections Members

        public IEnumerable<ICubeConnectionInfo> Connections
        {
            get
            {
                // Only calculated members and named sets contribute connections. Other referenced
                // resources, and references that are not usable, add none.
                return GetResourceReferences()
                    .Where(FilteringAffectsRichTextOutput)
                    .Where(r => r.IsUsable)
                    .Select(r => r.ResourceForRead)
                    .GetAllConnections();
            }
        }

        bool FilteringAffectsRichTextOutput(IResourceReference reference)
        {
            // This is an exact, case-sensitive comparison on the type name string. Any other name,
            // including a differently cased one, returns false.
            switch (reference.ResourceTypeName)
            {
                case "PelvazoCalculatedMember":
                case "PelvazoNamedSet":
                    return true;
            }
            return false;
        }

        public IEnumerable<ICubeConnectionInfo> AccessibleConnections
        {
            get { return Connections.Accessible(); }
        }

        #endregion

        #region Required Resource Methods

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            // Adds every stored reference, including ones whose tokens were removed from the HTML
            // but that have not been pruned yet.
            return base.GetRequiredResourceReferences().Concat(ResourceReferenceStorage.Values).ToArray();
        }

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            // Wraps each base pointer so that it also carries this rich text object.
            return base.GetResourcePointers().Select(r => new RichTextObjectLinkedResourcePointer(r, this));
        }

        #endregion

        #region Diagnosis

        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            // Delegates with the RichTextContent relationship. The factory argument does not
            // affect the result.
            return DiagnoseForValidation(MissingResourceRelationship.RichTextContent);
        }

        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(MissingResourceRelationship overrideRelationship)
        {
            // Diagnoses every stored reference, not only those still present in the HTML.
            return MissingResourceDiagnosis.Diagnose(ResourceReferenceStorage.Values, overrideRelationship);
        }

        #endregion
    }
}
