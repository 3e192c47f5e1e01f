/*
 * Serves enum definitions as JSON view models by pairing enums from the repository with pipelines
 * from the read-only model. GetAllEnums keys picklist-enabled pipelines by id and attaches each
 * display name to the enum whose source pipeline matches. GetPipelineEnumValues resolves one
 * pipeline and fetches its enum directly. Both actions share the overloaded CreateViewModel chain,
 * which builds the enum view model and maps each member to a value and caption pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Represents the data type of an enum.
    /// </summary>
    [TypeScriptEnum(null)]
    public enum EnumKind
    {
        /// <summary>
        /// Represents the text enum.
        /// </summary>
        String = 0,

        /// <summary>
        /// Represents the integer enum.
        /// </summary>
        Integer = 1,
    }

    [Lock(LockType.ReadOnly)]
    [TypeScriptService]
    [ResourceController]
    public class EnumController : Controller
    {
        /// <summary>
        /// Its Id selects which enums GetAllEnums asks the repository for.
        /// </summary>
        readonly IModelResource resource;
        readonly IReadOnlyModel model;
        readonly IEnumRepository enumRepository;
        readonly IInsecureResourceService _resourceService;

        public EnumController(
            IModelResource modelResource,
            IReadOnlyModel model,
            IInsecureResourceService resourceService,
            IEnumRepository enumRepository)
        {
            this.resource = modelResource;
            this.model = model;
            this.enumRepository = enumRepository;
            _resourceService = resourceService;
        }

        /// <summary>
        /// Gets enum dimensions defined in the process model declaration.
        /// </summary>
        /// <returns>A list of JSON <see cref="EnumViewModel" />.</returns>
        public JsonNetResult<IEnumerable<EnumViewModel>> GetAllEnums()
        {
            // Only pipelines with picklist configuration enabled enter the map. ToDictionary
            // throws if two of them share an Id.
            var pipelines = model.AllPipelines
                            .Where(pipeline => pipeline.PicklistConfiguration.Enabled)
                            .ToDictionary(
                                pipeline => pipeline.Id.Value,
                                pipeline => pipeline.Name.Display.Value);

            // CreateViewModel returns null for an enum whose source pipeline is missing from the
            // map, such as one from a disabled pipeline. The sequence then goes through NotNull
            // before serialization.
            var models = enumRepository.GetEnums(resource.Id)
                                       .Select(@enum => CreateViewModel(@enum, pipelines))
                                       .NotNull();

            return JsonNetResult.Create(models);
        }

        /// <summary>
        /// Gets details of enum defined for the specified pipeline.
        /// </summary>
        /// <param name="pipelineId">The pipeline identifier.</param>
        /// <returns>A JSON <see cref="EnumViewModel" />.</returns>
        public JsonNetResult<EnumViewModel> GetPipelineEnumValues(Guid pipelineId)
        {
            // Single throws when no pipeline, or more than one, has this id. Unlike GetAllEnums,
            // this lookup ignores whether picklists are enabled.
            var pipeline = model.AllPipelines.Single(pipeline => pipeline.Id.Value == pipelineId);
            var @enum = enumRepository.GetEnum(pipelineId);

            // The requested pipelineId is passed in place of the enum's own SourcePipelineId.
            var viewModel = CreateViewModel(pipelineId, @enum, pipeline.Name.Display.Value);

            return JsonNetResult.Create(viewModel);
        }

        static EnumViewModel CreateViewModel(UserEnum userEnum, IReadOnlyDictionary<Guid, string> dictionary)
        {
            // The pipeline name comes only from the map, and an unmatched source pipeline gives
            // null.
            if (!dictionary.TryGetValue(userEnum.SourcePipelineId, out var pipelineName))
                return null;
            
            return CreateViewModel(userEnum.SourcePipelineId, userEnum, pipelineName);
        }

        static EnumViewModel CreateViewModel(Guid pipelineId, UserEnum userEnum, string pipelineName)
        {
            // ToList materializes the deferred member query once, before the view model is built.
            var enumMemberViewModels = CreateViewModel(userEnum).ToList();
            // The EnumType from DataType becomes EnumKind through ConvertByText, and EnumKind
            // declares only String and Integer.
            return new EnumViewModel(
                pipelineName,
                pipelineId,
                userEnum.DataType.ConvertByText<EnumType, EnumKind>(),
                enumMemberViewModels);
        }

        /// <summary>
        /// This is a deferred query that yields one view model per member, in the order of
        /// userEnum.Members.
        /// </summary>
        static IEnumerable<EnumMemberViewModel> CreateViewModel(UserEnum userEnum) =>
            from row in userEnum.Members
            select new EnumMemberViewModel(row.Value, row.Caption);
    }
}
