/*
 * Moves a key column from the pipeline's warehouse-only keys into the analytics keys. Execute runs
 * through the validation runner: it adds the existing warehouse reference to analytics, then
 * removes the warehouse key.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnSetKeyAsAttributeCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IPipeline _pipeline;

    public ColumnSetKeyAsAttributeCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public string KeyColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
                            {
                                var keyColumnId = new ColumnId(KeyColumnId);
                                // The existing reference is looked up while it is still among the
                                // warehouse keys, and it is reused rather than a new one being
                                // built. This is why adding comes before removing.
                                _pipeline.Analytics.AddKey(GetExistingColumnReference());
                                _pipeline.RemoveWarehouseKey(keyColumnId);
                            });
    }

    ILocalColumnReference GetExistingColumnReference()
    {
        var keyColumnId = new ColumnId(KeyColumnId);
        // First throws when no warehouse key has this column id, so KeyColumnId must name a
        // current warehouse key.
        return _pipeline.AdditionalWarehouseKeys.First(c => c.ColumnId == keyColumnId);
    }

    public void Revert() { }
}
