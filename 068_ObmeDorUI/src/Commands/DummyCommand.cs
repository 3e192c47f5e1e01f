using System.Threading.Tasks;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Commands
{
    /// <summary>
    /// A dummy command that does nothing.
    /// </summary>
    [UsedInTypeScript]
    public class DummyCommand : IAsyncCommand
    {
        /// <summary>
        /// Completes at once with no side effects.
        /// </summary>
        public Task Execute() => Task.CompletedTask;
    }
}
