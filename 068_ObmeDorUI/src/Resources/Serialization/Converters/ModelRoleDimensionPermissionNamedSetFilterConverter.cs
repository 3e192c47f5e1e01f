/*
 * Maps a dimension-permission named set filter to and from its serialization model. The named set
 * itself is stored only as its resource id, alongside the folder path, and is rebuilt as a fresh
 * reference on load.
 */
using System;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IModelRoleDimensionPermissionNamedSetFilterConverter) })]
    public class ModelRoleDimensionPermissionNamedSetFilterConverter :
        ReferenceTypeConverter
            <ModelRoleDimensionPermissionNamedSetFilter, SRoleDimensionPermissionNamedSetFilter>, 
        IModelRoleDimensionPermissionNamedSetFilterConverter
    {
        // Flattens the NamedSetReference to its Id. Any other data the reference holds is not
        // written to the serialization model.
        protected override SRoleDimensionPermissionNamedSetFilter ToSerializationModelWhenNotNull(ModelRoleDimensionPermissionNamedSetFilter domainModel)
        {
            return new SRoleDimensionPermissionNamedSetFilter
            {
                DimensionName = domainModel.DimensionName,
                HierarchyName = domainModel.HierarchyName,
                ResourceId = domainModel.NamedSetReference.Id,
                FolderPath = domainModel.NamedSetFolderPath,
                FriendlyName = domainModel.FriendlyName
            };
        }

        // Creates a new Guid on every call, because no filter id is serialized. Friendly name
        // comes before folder path in this constructor, unlike the initializer order above. The
        // null is cast to LocalizableString so that it binds to that parameter type, and the
        // reference is rebuilt with that null in place of a localized name.
        protected override ModelRoleDimensionPermissionNamedSetFilter ToDomainModelWhenNotNull(SRoleDimensionPermissionNamedSetFilter serializationModel)
        {
            return new ModelRoleDimensionPermissionNamedSetFilter(
                Guid.NewGuid(),
                serializationModel.DimensionName,
                serializationModel.HierarchyName,
                serializationModel.FriendlyName,
                serializationModel.FolderPath,
                new NamedSetReference(new ResourceReference<PelvazoNamedSet>(serializationModel.ResourceId, (LocalizableString)null)));
        }
    }
}
