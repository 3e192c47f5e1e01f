namespace Pelvazo.Web.Core.Commands
{
    /// <summary>
    /// What every command the client sends is: a synchronous <see cref="ICommand"/> or an
    /// <see cref="IAsyncCommand"/>. The command serializer binds only types implementing it.
    /// </summary>
    public interface ICommandBase
    {
    }
}
