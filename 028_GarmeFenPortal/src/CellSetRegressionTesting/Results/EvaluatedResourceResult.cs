/*
 * Wraps an evaluated cell-set resource as a regression result. Identity, name and path come from
 * the resource. Each text output is stored raw but read back with its newlines normalized and
 * surrounding whitespace trimmed, so it compares consistently with a deserialized result.
 */
using System;
using GarmeFen.Resources.CellSets;
using Pelvazo.Text;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    public class EvaluatedResourceResult : IRegressionTestResourceResult
    {
        private string _asciiWithUniqueNames;
        private string _asciiWithCaptions;

        private string _html;
        private string _mdx;
        private string _css;
        
        public EvaluatedResourceResult(CellSetResource resource)
        {
            Resource = resource;
        }

        public CellSetResource Resource { get; private set; }
        /// <summary>
        /// Settable after construction and not read by this class.
        /// </summary>
        public CellSetSnapshot Snapshot { get; set; }

        public Guid Id => Resource.Id;
        public string ResourceName => Resource.Name.Value;
        public string Path => Resource.NameConflictFolderPath;

        public string AsciiWithUniqueNames
        {
            get => Clean(_asciiWithUniqueNames);
            set => _asciiWithUniqueNames = value;
        }
        
        public string AsciiWithCaptions 
        {
            get => Clean(_asciiWithCaptions);
            set => _asciiWithCaptions = value;
        }

        public string Html
        {
            get => Clean(_html);
            set => _html = value;
        }
        public string Mdx
        {
            get => Clean(_mdx);
            set => _mdx = value;
        }
        public string Css 
        {
            get => Clean(_css);
            set => _css = value;
        }
        
        /// <summary>
        /// Applied on every get rather than on set, so the backing fields keep the raw text; for
        /// example, "  abc  " reads back as "abc".
        /// </summary>
        private static string Clean(string input)
        {
            return input
                .NormalizeNewLines()
                .Trim();
        }
        
        public override string ToString()
        {
            return "result for: " + Path;
        }
    }
}
