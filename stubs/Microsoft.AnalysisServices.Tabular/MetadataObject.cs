// Stand-in for Microsoft.AnalysisServices.Tabular (TOM, not served), written from this code base's callers: the base
// of every tabular model object. An object knows its parent and the collection holding it; an object taken out of
// its collection is detached and counts as removed.
namespace Microsoft.AnalysisServices.Tabular
{
    public abstract class MetadataObject
    {
        private System.Func<MetadataObject, bool> _removeFromCollection;

        public MetadataObject Parent { get; private set; }

        /// <summary>The model the object belongs to; null while the object is not in a model.</summary>
        public Model Model => this as Model ?? Parent?.Model;

        /// <summary>True once the object has been taken out of its collection.</summary>
        public bool IsRemoved { get; private set; }

        internal void Attach(MetadataObject parent, System.Func<MetadataObject, bool> removeFromCollection)
        {
            Parent = parent;
            _removeFromCollection = removeFromCollection;
            IsRemoved = false;
        }

        internal void Detach()
        {
            Parent = null;
            _removeFromCollection = null;
            IsRemoved = true;
        }

        /// <summary>Takes the object out of the collection holding it, if any.</summary>
        internal void LeaveCollection()
        {
            _removeFromCollection?.Invoke(this);
        }
    }

    public abstract class NamedMetadataObject : MetadataObject
    {
        private AnnotationCollection _annotations;

        public virtual string Name { get; set; }

        public AnnotationCollection Annotations => _annotations ??= new AnnotationCollection(this);

        public override string ToString() => Name ?? base.ToString();
    }

    public sealed class Annotation : NamedMetadataObject
    {
        public string Value { get; set; }
    }
}
