/*
 * Stores a new collation on the model as its LastKnownCollation. The view-model collation is
 * converted to a domain collation inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ModelSetCollationCommand : ICommand
{
    private readonly IValidationRunner _validationRunner;
    private readonly IModel _model;

    public ModelSetCollationCommand(IValidationRunner validationRunner, IModel model)
    {
        _validationRunner = validationRunner;
        _model = model;
    }

    public CollationViewModel NewCollation { get; set; }
    public void Execute()
    {
        _validationRunner.RunAndValidate(SetCollation);
    }

    private void SetCollation()
    {
        // A null NewCollation fails with NullReferenceException when FromViewModel reads
        // SortMethod.
        _model.LastKnownCollation = FromViewModel(NewCollation);
    }

    /// <summary>
    /// Binary maps to the binary sort and ignores the case and accent flags, while Dictionary
    /// passes both flags through. Any other sort method value falls past the switch and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static Collation FromViewModel(CollationViewModel collation)
    {
        switch (collation.SortMethod)
        {
            case CollationSortMethod.Binary:
                return Collation.BinarySort;
            case CollationSortMethod.Dictionary:
                return Collation.DictionarySort(collation.CaseSensitive, collation.AccentSensitive);
        }

        throw new ArgumentOutOfRangeException();
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
