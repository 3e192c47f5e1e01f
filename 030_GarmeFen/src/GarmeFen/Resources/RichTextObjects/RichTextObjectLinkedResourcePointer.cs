using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.RichTextObjects
{
    /// <summary>
    /// Decorator for <see cref="IResourcePointer"/> that also updates the current
    /// serialized content HTML of the rich text object with the new resource ID.
    /// </summary>
    public
    class
        RichTextObjectLinkedResourcePointer
        :
        IResourcePointer
    {
        private IResourcePointer _decorated;
        private RichTextObject _richTextObject;

        /// <summary>
        /// Constructs a new mapping
        /// </summary>
        public
        RichTextObjectLinkedResourcePointer(IResourcePointer decorated, RichTextObject richTextObject)
        {
            _decorated = decorated;
            _richTextObject = richTextObject;
        }

        /// <summary>
        /// Decorated
        /// </summary>
        public
        Guid
        Id
        =>
            _decorated.Id;

        /// <summary>
        /// Decorated
        /// </summary>
        public
        Core.Localization.LocalizableString
        Name
        =>
            _decorated.Name;

        /// <summary>
        /// Makes <see cref="Id"/> point to <paramref name="persistedResourceId"/> if the id is not fixed.
        /// </summary>
        public
        void
        RedirectToPersistedResource(Guid persistedResourceId)
        {
            // The HTML must be rewritten before the redirect. UpdateHtml searches for the current
            // Id, which reads through to the decorated pointer and would already hold the new id
            // afterwards.
            UpdateHtml(persistedResourceId);
            _decorated.RedirectToPersistedResource(persistedResourceId);
        }

        /// <summary>
        /// Makes <see cref="Name"/> point to the name from <paramref name="resourceProperties"/>.
        /// </summary>
        public
        void
        RedirectToResource(ResourceProperties resourceProperties)
        {
            // Same order and reason as above. Here the new id is taken from resourceProperties.
            UpdateHtml(resourceProperties.Id);
            _decorated.RedirectToResource(resourceProperties);
        }

        private
        void
        UpdateHtml(Guid persistedResourceId)
        {
            // Every occurrence of the old id in its default hyphenated text form is replaced in
            // each culture's value. The result is then imported back for that culture.
            foreach (var c in _richTextObject.SerializedContentHtml.CultureStrings)
                _richTextObject.SerializedContentHtml.ImportTranslation(c.Culture, c.Value.Replace(Id.ToString(), persistedResourceId.ToString()));
        }
    }
}
