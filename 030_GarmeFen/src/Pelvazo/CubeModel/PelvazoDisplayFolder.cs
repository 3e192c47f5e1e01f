/*
 * Identifies a display folder by folder type, parent unique name, measure group and
 * backslash-separated path. UniqueIdentifier joins those four with backslashes, and the string
 * constructor splits such a string back into the same fields, taking the caption as the last
 * segment.
 */
namespace Pelvazo.CubeModel {
    using System;
    using System.Linq;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.UI.DimensionTree;
    using Pelvazo.Text;

    public class PelvazoDisplayFolder : IPelvazoDisplayFolder {
        private readonly DisplayFolderType _displayFolderType;
        private readonly string _parentUniqueName;
        private readonly string _path;
        private readonly string _caption;
        private readonly string _measureGroup;

        public DisplayFolderType DisplayFolderType => _displayFolderType;

        public string ParentUniqueName => _parentUniqueName;

        public string Path => _path;

        public string Caption => _caption;

        public string MeasureGroup => _measureGroup;

        /// <summary>
        /// Example: type T, parent [P], group G and path A\B give T\[P]\G\A\B.
        /// </summary>
        public string UniqueIdentifier => DisplayFolderType + @"\" + ParentUniqueName + @"\" + MeasureGroup + @"\" + Path;

        public PelvazoDisplayFolder(DisplayFolderType displayFolderType, string parentUniqueName, string path, string measureGroup = "") {
            _displayFolderType = displayFolderType;
            _parentUniqueName = parentUniqueName ?? throw new ArgumentNullException(nameof(parentUniqueName));
            _measureGroup = measureGroup;
            _path = path ?? throw new ArgumentNullException(nameof(path));
            // The caption is the last path segment: path A\B gives caption B, and a path without a
            // backslash is its own caption.
            _caption = path.Split('\\').Last();
        }

        public PelvazoDisplayFolder(string uniqueIdentifier) {
            if (uniqueIdentifier == null)
                throw new ArgumentNullException(nameof(uniqueIdentifier));

            var uniqueIdentifierParts = uniqueIdentifier.Split('\\');
            // Enum.Parse throws ArgumentException when the first part is not a DisplayFolderType
            // name.
            _displayFolderType = (DisplayFolderType)Enum.Parse(typeof(DisplayFolderType), uniqueIdentifierParts.First());
            _parentUniqueName = uniqueIdentifierParts.Skip(1).First();
            _measureGroup = uniqueIdentifierParts.Skip(2).First();
            // Everything after the third part becomes the path, so T\[P]\G\A\B yields path A\B and
            // caption B; with only three parts the path is empty and the caption is the measure
            // group.
            _path = uniqueIdentifierParts.Skip(3).Join("\\").TrimStart('\\');
            _caption = uniqueIdentifierParts.Last();
        }
    }
}
