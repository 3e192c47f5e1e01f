/*
 * Keeps an undo/redo history of executed commands. Sync and async commands are wrapped behind one
 * private interface, and a command joins the history only after its Execute completes. A cursor
 * marks the last applied command: Undo reverts the command at the cursor and moves it back, and
 * Redo moves it forward and runs that command again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Commands
{
    public class CommandStack
    {
        private readonly List<IAsyncCommandWithRevert> _commands = new List<IAsyncCommandWithRevert>();
        /// <summary>
        /// A value of -1 means nothing is applied; commands at indexes above the cursor form the
        /// redo tail.
        /// </summary>
        private int _currentIndex = -1;

        public bool CanUndo => _currentIndex >= 0;
        public bool CanRedo => _currentIndex < (_commands.Count - 1);

        public Task Execute(ICommand command)
        {
            return Execute(new SyncWrapper(command));
        }

        public Task Execute(IAsyncCommand command)
        {
            return Execute(new AsyncWrapper(command));
        }

        private async Task Execute(IAsyncCommandWithRevert command)
        {
            await command.Execute();
            // Drops the redo tail. For example, with 4 commands and the cursor at 1 after two
            // undos, RemoveRange(2, 2) removes indexes 2 and 3, and the new command then lands at
            // index 2. If Execute throws, the history is unchanged.
            _commands.RemoveRange(_currentIndex + 1, _commands.Count - _currentIndex - 1);
            _commands.Add(command);
            _currentIndex++;
        }

        public async Task Undo()
        {
            // The cursor moves back only after Revert finishes, so a failed revert leaves that
            // command current. With the cursor at -1 the index is out of range, which CanUndo
            // reports beforehand.
            await _commands[_currentIndex].Revert();
            _currentIndex--;
        }

        public async Task Redo()
        {
            // The cursor advances before Execute runs, so it stays advanced even if the command
            // fails.
            await _commands[++_currentIndex].Execute();
        }

        private class SyncWrapper : IAsyncCommandWithRevert
        {
            private ICommand _command;

            public SyncWrapper(ICommand command)
            {
                _command = command;
            }

            public Task Execute()
            {
                _command.Execute();
                return Task.CompletedTask;
            }

            public Task Revert()
            {
                _command.Revert();
                return Task.CompletedTask;
            }
        }

        private class AsyncWrapper : IAsyncCommandWithRevert
        {
            private IAsyncCommand _command;

            public AsyncWrapper(IAsyncCommand command)
            {
                _command = command;
            }

            public Task Execute()
            {
                return _command.Execute();
            }

            public Task Revert()
            {
                // Async commands cannot be reverted: this returns a faulted task, and Undo then
                // leaves the cursor where it was.
                return Task.FromException(new System.NotSupportedException());
            }
        }

        private interface IAsyncCommandWithRevert
        {
            Task Execute();
            Task Revert();
        }
    }
}
