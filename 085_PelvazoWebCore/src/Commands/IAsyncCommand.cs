/*
 * A command whose Execute returns a task and which, unlike ICommand, has no Revert.
 */
using System.Threading.Tasks;

namespace Pelvazo.Web.Core.Commands
{
    public interface IAsyncCommand : ICommandBase
    {
        Task Execute();
    }
}
