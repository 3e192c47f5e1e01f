using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Extensions methods for <see cref="PrintableTreeNode" />.
    /// </summary>
    public static class PrintableTreeNodeExtensions
    {
        /// <summary>
        /// Executes a function depending on the node type.
        /// </summary>
        /// <typeparam name="T">The return type.</typeparam>
        /// <param name="node">The node.</param>
        /// <param name="details">Function to execute for detail nodes.</param>
        /// <param name="complex">Function to execute for complex nodes.</param>
        /// <param name="message">Function to execute for message nodes.</param>
        /// <returns>The result of the executed function.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The provided node is of neither of the supported types.</exception>        
        [Pure]
        public static T Match<T>( this PrintableTreeNode node, [InstantHandle] Func<DetailNode, T> details, [InstantHandle] Func<JobNode, T> complex, [InstantHandle] Func<MessageNode, T> message )
        {
            // Dispatch is by runtime type, and the first matching arm wins, so a node deriving
            // from more than one of these records would take the earlier branch. Any other node
            // type throws instead of returning a default.
            return node switch
            {
                DetailNode detail => details( detail ),
                JobNode complex1 => complex( complex1 ),
                MessageNode message1 => message( message1 ),
                _ => throw new ArgumentOutOfRangeException( nameof( node ), node, null )
            };
        }
    }
}
