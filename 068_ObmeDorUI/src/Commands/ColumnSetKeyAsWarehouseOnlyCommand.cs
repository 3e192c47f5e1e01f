/*
 * Moves a key column from the analytics keys into the pipeline's warehouse-only keys, the reverse
 * of ColumnSetKeyAsAttributeCommand. Execute runs in the validation runner: it adds the existing
 * analytics reference as a warehouse key, then removes it from analytics.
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
public class ColumnSetKeyAsWarehouseOnlyCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IPipeline _pipeline;

    public ColumnSetKeyAsWarehouseOnlyCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public required string KeyColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
                            {
                                var keyColumnId = new ColumnId(KeyColumnId);
                                // The reference is fetched from AdditionalKeys before
                                // Analytics.RemoveKey runs, while it is still listed there.
                                _pipeline.AddWarehouseKey(GetExistingColumnReference());
                                _pipeline.Analytics.RemoveKey(keyColumnId);
                            });
    }

    ILocalColumnReference GetExistingColumnReference()
    {
        var keyColumnId = new ColumnId(KeyColumnId);
        // First throws when no analytics key has this column id, so KeyColumnId must name a
        // current analytics key.
        return _pipeline.Analytics.AdditionalKeys.First(c => c.ColumnId == keyColumnId);
    }

    public void Revert() { }
}
