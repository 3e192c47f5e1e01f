/*
 * Before a RichTextObject is persisted, this handler prunes its reference storage to the ids still
 * named by reference or link tokens in the HTML. It is registered as a single instance.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.RichTextObjects
{     
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<RichTextObject>), })]
    public class RichTextObjectPersistHandler : IResourcePersistHandler<RichTextObject>
    {
        #region RichTextObjectPersistHandler methods

        public void HandlePersist(RichTextObject resource)
        {
            resource.RemoveUnusedResourceReferences();
        }

        #endregion        
    }
}
