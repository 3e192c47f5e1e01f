/*
 * Wraps a model role resource for the UI by hydrating a domain role from the resource and a
 * pipeline reference factory at construction. The Name and Description setters update both the
 * hydrated role and the base resource view so the two stay in step. The other editable flags write
 * only to the hydrated role. Permission and option views are built fresh from the hydrated role on
 * each read.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;

namespace ObmeDor.UI.Models.Role;

[UsedInTypeScript]
public class ModelRoleViewModel : ResourceViewModel<ModelRoleResource>
{
    private readonly IModelRole _modelRole;

    public ModelRoleViewModel(
        ModelRoleResource modelRoleResource,
        IModelRoleHydrater hydrater,
        Core.DomainModel.IPipelineReferenceFactory pipelineReferenceFactory)
        : base(modelRoleResource)
    {
        // Hydration runs once, and every later read and write goes to this instance.
        _modelRole = hydrater.Hydrate(modelRoleResource, pipelineReferenceFactory);
    }

    public string Id => Resource.Id.ToString();

    public override string Name
    {
        get => base.Name;

        set
        {
            // The value goes to the role first and then to the base, so both hold it after a set.
            _modelRole.Name = value;
            base.Name = value;
        }
    }

    public override string? Description
    {
        get => base.Description;

        set
        {
            _modelRole.Description = value;
            base.Description = value;
        }
    }

    public bool AllMemberAccess
    {
        get => _modelRole.AllMemberAccess;
        set => _modelRole.AllMemberAccess = value;
    }

    public string LastUsedProvider => _modelRole.LastUsedProvider;
    
    public ModelRoleSchemaPermissionsViewModel SchemaPermissions =>
        new ModelRoleSchemaPermissionsViewModel(_modelRole.Permissions.SchemaPermissions);

    /// <summary>
    /// Each read copies the filters into a new list, so callers get a snapshot.
    /// </summary>
    public IReadOnlyList<TableFilterExpressionViewModel> TableFilterExpressions => _modelRole.Permissions.TableFilterExpressions.Select(t => new TableFilterExpressionViewModel(t)).ToList();

    public bool IsEnabled
    {
        get => _modelRole.IsEnabled;
        set => _modelRole.IsEnabled = value;
    }

    public ModelRoleWarehouseOptionsViewModel WarehouseOptions =>
        new ModelRoleWarehouseOptionsViewModel(_modelRole);
}
