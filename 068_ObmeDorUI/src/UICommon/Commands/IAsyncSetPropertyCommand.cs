using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UICommon.Commands;

/// <summary>
/// A command that sets one named property from the value the client sends, asynchronously and without undo.
/// </summary>
public interface IAsyncSetPropertyCommand : IAsyncCommand
{
    string PropertyName { get; set; }

    string PropertyValue { get; set; }
}
