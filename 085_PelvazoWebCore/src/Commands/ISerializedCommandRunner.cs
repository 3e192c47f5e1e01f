/*
 * Runs commands given as serialized strings and steps undo and redo asynchronously.
 */
#nullable enable

using System.Threading.Tasks;

namespace Pelvazo.Web.Core.Commands
{
    public interface ISerializedCommandRunner
    {
        Task Execute(string serializedCommand);

        Task Undo();

        Task Redo();
    }
}
