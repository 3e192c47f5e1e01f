/*
 * Builds a resource that takes the place of one that could not be shown. Either a reference's name
 * and ids are combined with a permission-denied or deleted message, or identity and placement are
 * recovered from XML that failed to load. The failure reason, raw XML and exception are kept for
 * inspection, and the policy falls back to the organization root or global policy.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Security;
using Pelvazo.Security;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    [ResourceTypeInfo(typeof(NullResourceTypeInfo))]
    [DisplayTargets(DisplayTarget.Dashboard)]
    public class NullResource : Resource
    {
        public const string NullResourceTypeName = "NullResource";


        public NullResource()
            : this(new LocalizableString(CoreResourceText.NullResource))
        {
        }

        public NullResource(LocalizableString name)
        {
            Name = name;
            Properties.Description = new LocalizableString(CoreResourceText.NullResource);
            // Takes the current organization's root policy only when there is an identity and a
            // current organization; otherwise it takes the global policy.
            Policy = IdentityProvider.Current.HasIdentity && Organization.Current != null ? Organization.Current.RootPolicy.PersistedValue : PolicyHelper.Static.GlobalPolicy;
        }

        public string FailedXml { get; set; }

        public FailureReason FailureReason { get; set; }

        [XmlIgnore]
        public Exception Exception { get; set; }
        public string OriginalResourceFolderPath { get; set; }
        public Guid OriginalResourceId { get; set; }

        /// <summary>
        /// Best effort: XML parse errors and serializer failures are logged and swallowed, leaving
        /// the constructor's name, description and policy in place.
        /// </summary>
        void ScavengeResourceDetails()
        {
            try
            {
                // Reads only the properties element of the failed document's root, so identity,
                // parent and policy can be recovered even when the rest of the resource is
                // unreadable.
                var propertiesElement = ResourceXml.GetPropertiesElement(XDocument.Parse(FailedXml).Root);
                var serializer = new XmlSerializer(typeof(ResourceProperties));
                using (var reader = propertiesElement.CreateReader())
                {
                    var props = (ResourceProperties)serializer.Deserialize(reader);

                    Id = props.Id;
                    Name = props.Name;
                    Description = props.Description;
                    Properties.Parent = props.Parent;
                    Properties.Policy = props.Policy;
                }
            }
            catch (InvalidOperationException e)
            {
                Log.Fatal(e, "Error creating null resource");
            }
            catch (XmlException e)
            {
                Log.Fatal(e, "Error creating null resource");
            }
        }

        public static NullResource MakeFromResourceReference(IResourceReference resourceReference)
        {
            NullResource resource;
            // With a non-empty name, the reference's name, folder path and id are kept; otherwise
            // the name is "Untitled" and the original folder path and id stay at their defaults.
            if (resourceReference.Name != null && resourceReference.Name.Value.IsNotEmpty())
            {
                resource = new NullResource(resourceReference.Name)
                {
                    OriginalResourceFolderPath = resourceReference.FolderPath,
                    OriginalResourceId = resourceReference.Id
                };
            }
            else
            {
                resource = new NullResource(new LocalizableString(new ResxReference(typeof(CoreResourceText), "Untitled")));
            }

            // When the reference reports that the resource exists, the message is permission
            // denied for View on this resource's name; otherwise it is the deleted message using
            // the reference's name.
            resource.Description = new LocalizableString(
                resourceReference.ResourceExists ? SecurityText.ResourcePermissionDenied.FormatLocal(resource.Name.Value, SecurityText.ResourcePermissionAction_View) : SecurityText.ResourceDeleted.FormatLocal(resourceReference.Name));

            return resource;
        }

        public static NullResource MakeFromFailedXml(string failedXml, FailureReason reason, [CanBeNull] Exception exception = null)
        {
            // The constructor's identity and organization check and the scavenging both run inside
            // this SystemUserContext scope, which is disposed before returning.
            using (new SystemUserContext())
            {
                var resource = new NullResource
                {
                    FailedXml = failedXml,
                    FailureReason = reason
                };

                // Must follow setting FailedXml, which it parses; on success it replaces the Id,
                // Name and Description, plus Properties.Parent and Properties.Policy.
                resource.ScavengeResourceDetails();
                resource.Exception = exception;
                return resource;
            }
        }
    }
}
