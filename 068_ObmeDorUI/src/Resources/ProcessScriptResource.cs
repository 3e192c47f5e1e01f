/*
 * A model sub-resource holding a mutable process-script state. It installs its extended properties
 * on construction, copies its resource name into the state after JSON deserialization, creates its
 * published form, reports the resources its script points to, and builds saved and deleted client
 * events that name the enclosing model.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Scripts;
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
    [ResourceTypeInfo(typeof(ProcessScriptResourceTypeInfo))]
    public class ProcessScriptResource : ModelSubResourceBase<IMutableProcessScriptState>, ISendCustomEvents
    {
        public ProcessScriptResource()
        {
            // Extended properties are set here as well as through
            // CreateNewExtendedResourceProperties, so a newly constructed resource already has
            // them.
            Properties.ExtendedProperties.Value=new ProcessScriptResourceProperties();
        }

        protected override void OnDeserializeJson()
        {
            // After deserialization the state's Name is overwritten with the resource's
            // default-culture name, so the resource name wins over any name stored in the JSON
            // data.
            Data.Name=Name.DefaultCultureValue;
        }

        public override IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider)
        {
            return PublishedProcessScriptResource.CreatePublishedResource(this, tagsProvider);
        }

        protected override IJsonDataSerializer<IMutableProcessScriptState> JsonDataSerializer => ProcessScriptJsonDataSerializer.Instance;

        #region ISendCustomEvents

        public IClientEvent SavedEvent()
        {
            return new ProcessScriptSavedEvent(Id, Data.ProcessScriptId, ModelResource.Id);
        }

        public IClientEvent DeletedEvent()
        {
            return new ProcessScriptDeletedEvent(Id, Data.ProcessScriptId, ModelResource.Id);
        }

        private ResourceProperties ModelResource
        {
            // Throws ModelResourceNotFoundException when no ancestor is a ModelResource, which
            // makes both event methods fail for a script that sits outside a model.
            get { return Properties.FindResourcePropertiesInAncestors<ModelResource>().Or(() => { throw new ModelResourceNotFoundException(); }); }
        }

        #endregion

        protected override object CreateNewExtendedResourceProperties()
        {
            return new ProcessScriptResourceProperties();
        }


        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            var processScriptReferenceProvider = new ProcessScriptReferenceProvider();
            return processScriptReferenceProvider.GetResourcePointers(Data);
        }
    }
}
