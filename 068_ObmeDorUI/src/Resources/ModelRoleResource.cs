/*
 * A model sub-resource whose data is a role state, serialized through the role JSON serializer. It
 * reports the resources the role refers to, creates its published counterpart, and builds saved
 * and deleted client events that name the enclosing model resource.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(ModelRoleResourceTypeInfo))]
    public class ModelRoleResource : ModelSubResourceBase<IModelRoleState>, IModelRoleResource, ISendCustomEvents
    {
        public static readonly string ModelRoleResourceTypeName = "ModelRoleResource";

        #region ISendCustomEvents

        private ResourceProperties ModelResource
        {
            // Walks up the ancestors to the nearest ModelResource properties and throws
            // ModelResourceNotFoundException when there is none, so both event methods fail for a
            // role that is not placed under a model.
            get { return Properties.FindResourcePropertiesInAncestors<ModelResource>().Or(() => { throw new ModelResourceNotFoundException(); }); }
        }

        #endregion

        protected override IJsonDataSerializer<IModelRoleState> JsonDataSerializer => ModelRoleJsonDataSerializer.Instance;

        #region IModelRoleResource Members

        protected override object CreateNewExtendedResourceProperties()
        {
            return new ModelRoleResourceProperties();
        }

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            var modelRoleResourceReferencesProvider = new ModelRoleResourceReferencesProvider();
            // A new references provider is built on each call, and its result is copied into an
            // array to fit the read-only list return type.
            return modelRoleResourceReferencesProvider.GetAllReferences(Data).ToArray();
        }

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            // The pointers provider wraps a new references provider and reads the same Data as
            // GetRequiredResourceReferences.
            var modelRoleResourcePointersProvider = new ModelRoleResourcePointersProvider(new ModelRoleResourceReferencesProvider());
            return modelRoleResourcePointersProvider.GetAllReferences(Data);
        }

        public override IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider)
        {
            return PublishedModelRoleResource.CreatePublishedResource(this, tagsProvider);
        }

        public IClientEvent SavedEvent()
        {
            // Id is this resource, Data.Id is the role's domain id, and ModelResource.Id is the
            // enclosing model.
            return new ModelRoleSavedEvent(Id, Data.Id, ModelResource.Id);
        }

        public IClientEvent DeletedEvent()
        {
            return new ModelRoleDeletedEvent(Id, Data.Id, ModelResource.Id);
        }

        #endregion
    }
}
