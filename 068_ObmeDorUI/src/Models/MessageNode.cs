using System;
using System.Collections.Generic;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Node representing a job message with recursive nested children.
    /// </summary>
    /// <param name="Position">Gets the position index used for ordering.</param>
    /// <param name="Type">Gets the type of the log message.</param>
    /// <param name="Template">Gets the log message.</param>
    /// <param name="Arguments">Gets the log message arguments.</param>
    /// <param name="Children">Gets the child nodes.</param>
    public record MessageNode( int Position, JobMessageTypeViewModel Type, string Template, IReadOnlyList<object> Arguments, IReadOnlyList<MessageNode> Children ) : PrintableTreeNode( Position )
    {
        /// <summary>
        /// Represents a null object instance of <see cref="MessageNode"/>.
        /// </summary>
        public static readonly MessageNode Empty = new MessageNode( Position: 0, Type: JobMessageTypeViewModel.Information, Template: string.Empty, Arguments: Array.Empty<object>(), Children: Array.Empty<MessageNode>() );
    }
}
