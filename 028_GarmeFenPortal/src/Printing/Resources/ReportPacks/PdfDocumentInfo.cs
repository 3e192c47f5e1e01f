/*
 * Describes one printed document: its name, whether it gets a table-of-contents entry, its path in
 * the contents hierarchy, and its page count, all set only by the constructors.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class PdfDocumentInfo
    {
        public PdfDocumentInfo(string name, bool includeInToc, IEnumerable<string> hierarchyPath, int pageCount)
        {
            Name = name;
            IncludeInToc = includeInToc;
            HierarchyPath = hierarchyPath;
            PageCount = pageCount;
        }

        /// <summary>
        /// Builds the hierarchy path from the name alone via ToEnumerable, for documents with no
        /// deeper nesting.
        /// </summary>
        public PdfDocumentInfo(string name, bool includeInToc, int pageCount)
            : this(name, includeInToc, name.ToEnumerable(), pageCount)
        { }

        public string Name { get; private set; }
        public bool IncludeInToc { get; private set; }
        public IEnumerable<string> HierarchyPath { get; private set; }
        public int PageCount { get; private set; }
    }
}
