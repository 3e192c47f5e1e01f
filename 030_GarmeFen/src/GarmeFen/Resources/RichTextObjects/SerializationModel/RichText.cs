using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.SerializationModels;

namespace GarmeFen.Resources.RichTextObjects.SerializationModel
{
    /// <summary>
    /// The serialization model for a rich text instance - it's plain text plus a list of all of the embedded images
    /// </summary>
    public record RichText
    {
        /// <summary>
        /// Creates an empty RichText 
        /// </summary>
        public RichText()
        {
            Content = string.Empty;
            // SortedDictionary enumerates the references in Guid order, whatever order they were
            // added in.
            ReferencedResources = new SortedDictionary<Guid, ResourceReference>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        protected RichText(RichText original)
        {
            Content  = original.Content;
            // Only the dictionary reference is copied, so a copy made by a with expression shares
            // one references collection with its source.
            ReferencedResources = original.ReferencedResources;
        }
        
        /// <summary>
        /// The font-size attributed tagged string of the editor's content (as returned by ToString())
        /// </summary>
        public string Content { get; init; }

        /// <summary>
        /// The references that the ReferencedResources collection contains
        /// </summary>
        public SortedDictionary<Guid, ResourceReference> ReferencedResources { get; init; } 
    }
}
