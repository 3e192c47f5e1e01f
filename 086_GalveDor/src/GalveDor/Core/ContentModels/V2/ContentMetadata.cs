/*
 * V2 description of a content item with no version data; the wrapper types pair it with version
 * metadata.
 */
using System;
using System.Collections.Generic;

namespace GalveDor.Core.ContentModels.V2
{
    public class ContentMetadata
    {
        public Guid Id;

        public string Type;

        public string Name;

        public string ContentKey;

        public string Publisher;

        public string Group;

        public IEnumerable<string> Categories;
    }
}
