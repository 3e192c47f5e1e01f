/*
 * Sets a data source view model property by name and string value. Validation and assignment are
 * delegated to an injected async command.
 */
using System.Threading.Tasks;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class DataSourceSetPropertyCommand : IAsyncSetPropertyCommand
{
    private DataSourceViewModelFactory _viewModelFactory;
    private IAsyncValidateAndSetPropertyCommand _validateAndSetPropertyCommand;

    public DataSourceSetPropertyCommand(DataSourceViewModelFactory viewModelFactory, IAsyncValidateAndSetPropertyCommand validateAndSetPropertyCommand)
    {
        _viewModelFactory = viewModelFactory;
        _validateAndSetPropertyCommand = validateAndSetPropertyCommand;
    }

    public Task Execute()
    {
        // The factory's Create method group is passed instead of a built view model, so the
        // delegate decides when to create it. PropertyName and PropertyValue must be set first.
        return _validateAndSetPropertyCommand.Execute(_viewModelFactory.Create, PropertyName, PropertyValue);
    }

    public string PropertyName { get; set; }

    public string PropertyValue { get; set; }
}
