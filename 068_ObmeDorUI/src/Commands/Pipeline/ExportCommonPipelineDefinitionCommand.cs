/*
 * Exports a pipeline's column layout as a new common pipeline definition resource and saves it
 * through the resource repository. Execute creates a default resource for the current profile and
 * fills it with one definition column per schema column. It then places the resource in the folder
 * from the folder creator, gives it a unique name based on the pipeline's display name, copies the
 * source resource's tags and saves it.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
[PersistsChanges]
public class ExportCommonPipelineDefinitionCommand : ICommand
{
    private readonly PipelineResource _resource;

    private readonly IPipeline _pipeline;

    private readonly IResourceRepository _repository;

    private readonly IOrganizationScopedProfile _userProfile;

    private readonly IUniqueResourceNameGenerator _resourceNameGenerator;

    private readonly ICommonDataDefinitionsFolderCreator _folderCreator;

    public ExportCommonPipelineDefinitionCommand(
        PipelineResource resource,
        IPipeline pipeline,
        IResourceRepository repository,
        IOrganizationScopedProfile userProfile,
        IUniqueResourceNameGenerator resourceNameGenerator,
        ICommonDataDefinitionsFolderCreator folderCreator)
    {
        _resource = resource;
        _pipeline = pipeline;
        _repository = repository;
        _userProfile = userProfile;
        _resourceNameGenerator = resourceNameGenerator;
        _folderCreator = folderCreator;
    }

    public Guid ResourceId { get; set; }

    public void Execute()
    {
        CommonPipelineDefinitionResource ret = (CommonPipelineDefinitionResource)Resource.CreateDefault(typeof(CommonPipelineDefinitionResource), _userProfile, null);

        // The default resource's id is replaced, so the saved resource carries the id set on the
        // command.
        ret.Id = ResourceId;

        ret.Data = CreateData();

        ret.Parent = _folderCreator.CreateFolder();

        // Parent is assigned before this call, so the generator receives a resource whose folder
        // is already set. It also receives the pipeline's default-culture display name as the base
        // for the name.
        ret.Name = new LocalizableString(_resourceNameGenerator.GenerateUniqueName(ret, _pipeline.Name.Display.DefaultCultureValue));

        // ToList builds a new list, so later additions or removals on one resource's tag list do
        // not change the other's.
        ret.Properties.TagList = _resource.Properties.TagList.ToList();

        _repository.SaveOrCreate(ret);
    }

    private CommonPipelineDefinitionState CreateData()
    {
        // Each column gets a newly generated id instead of the schema column id. It keeps the
        // column's display name value and data type, and false is passed as the last constructor
        // argument.
        return new CommonPipelineDefinitionState { Columns = _pipeline.Schema.Columns.Select((IColumn c) => new CommonPipelineColumn(CommonPipelineColumnId.New(), new LocalizableString(c.Name.Display.Value), ColumnDescription(c), c.DataType, false)).ToList() };
    }

    private LocalizableString ColumnDescription(IColumn column)
    {
        // A column with no translation entry gets LocalizableString.Empty. A found description is
        // cloned, so the export does not share the pipeline's instance.
        LocalizableString? val = _pipeline.ColumnDescriptions.Translations.Get(column.Id);
        if (val != null)
        {
            return val.Clone();
        }

        return LocalizableString.Empty;
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
