/*
 * Holds one part of an MDX member name, with flags for key form and forced brackets and an
 * optional GUID. The string constructors pass the raw text through UpdateName, which trims dots,
 * removes one outer bracket pair and records it as ForceBrackets, and splits off a
 * colon-and-braces GUID suffix. The public setters can later override each parsed value.
 */
using System;
using System.Text.RegularExpressions;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// This MemberElement class contains a single MemberElement value and specific properties about the element (e.g. IsKey).
    /// </summary>
    public class MemberElement : IMemberElement
    {
        /// <summary>
        /// Matches a colon followed by a brace-delimited part; the greedy middle group runs to the
        /// last closing brace in the text.
        /// </summary>
        private static readonly Regex GuidRegex = new Regex(@"(:{)(.*)(})", RegexOptions.Compiled);
        private bool _isKey;

        private bool _forceBrackets;

        private string _mdxString = string.Empty;
        private string _guid = string.Empty;

        public MemberElement()
        {
        }

        public MemberElement(string value)
        {
            UpdateName(value);
        }

        public MemberElement(string value, bool key)
        {
            UpdateName(value);
            _isKey = key;
        }

        public void SetForcedBrackets()
        {
            _forceBrackets = true;
        }

        public bool ForceBrackets
        {
            get { return _forceBrackets; }
            set { _forceBrackets = value; }
        }

        private void UpdateName(string value)
        {
            // Dots are trimmed at both ends, so ".Sales." becomes "Sales". "[Sales]" becomes
            // "Sales" with ForceBrackets set. Only one outer bracket pair is removed, so "[[A]]"
            // becomes "[A]". A null value throws here.
            value = value.TrimStart('.').TrimEnd('.');

            if (value.StartsWith("[", StringComparison.Ordinal)
                && value.EndsWith("]", StringComparison.Ordinal))
            {
                ForceBrackets = true;
                value = value.Substring(1);
                value = value.Substring(0, value.Length - 1);
            }

            var match = GuidRegex.Match(value);

            // For example, "Total:{abc}" leaves ElementName "Total" and Guid "{abc}", because the
            // leading colon is removed from the matched text. Without a match, the whole text
            // becomes the name and Guid stays empty.
            if (match.Success)
            {
                _mdxString = Regex.Replace(value, match.Value, "");
                _guid = match.Value.Remove(0, 1);
            }
            else
            {
                _mdxString = value;
            }
        }

        /// <summary>
        /// Sets the GUID associated with the element.  Usually used with custom rollups.
        /// </summary>
        /// <param name="newGuid">A string of the GUID to be assocated with this element.</param>
        /// <returns></returns>
        public MemberElement SetGuid(string newGuid)
        {
            // Overwrites any GUID parsed from the name and returns the element, which lets
            // Member.Dimension set it inline.
            _guid = newGuid;

            return (this);
        }

        public string Guid
        {
            get { return (_guid); }
            set { _guid = value; }
        }

        public bool IsKey
        {
            get { return _isKey; }
            set { _isKey = value; }
        }

        public string ElementName
        {
            get { return _mdxString; }
            set { _mdxString = value; }
        }

        /// <summary>
        /// The copy is built with the parameterless constructor and setters, so UpdateName does not
        /// run again and ForceBrackets keeps its default false.
        /// </summary>
        public IMemberElement Clone()
        {
            return new MemberElement
            {
                Guid = (string) Guid.Clone(),
                IsKey = IsKey,
                ElementName = (string) ElementName.Clone()
            };
        }
        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
