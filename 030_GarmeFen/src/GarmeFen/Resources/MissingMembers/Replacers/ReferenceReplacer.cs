using System;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    /// <summary>
    /// Represents the element replacer which replaces the element using an assigned action.
    /// </summary>
    /// <typeparam name="T">The type of element.</typeparam>
    public class ReferenceReplacer<T> : IElementReplacer<T>
    {
        private readonly Action<T> _replaceAction;

        /// <summary>
        /// Initializes a new instance of <see cref="ReferenceReplacer{T}"/> class.
        /// </summary>
        /// <param name="replaceAction">The replace action.</param>
        public ReferenceReplacer(Action<T> replaceAction)
        {
            this._replaceAction = replaceAction;
        }

        /// <inheritdoc />
        public void Replace(T oldElement, T newElement)
        {
            // oldElement is ignored. The action gets only the new element, so it must already know
            // which reference to overwrite.
            this._replaceAction(newElement);
        }

        /// <summary>
        /// A single reference has no collection to drop it from, so Remove always throws. Removals
        /// must not be routed to this replacer.
        /// </summary>
        public void Remove(T element) => throw new InvalidOperationException("Cannot remove element reference");
    }
}
