/*
 * Serializable appearance settings for a pivot table: page sizes, panes, displayed axes, link
 * attributes and style dictionaries keyed by node, hierarchy and cell addresses. The constructor
 * creates every style collection empty. The two color getters turn a tuple's members into a
 * CellAddress and read the BackgroundColor style from the matching dictionary. Cell colors come
 * from CellStyles, and row or column colors come from RowAndColumnStyles.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Settings;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class PivotTableAppearanceSettings : IPivotTableAppearanceSettings
    {
        /// <summary>
        /// Fixed page sizes for inline resources: 6 columns across and 10 rows down.
        /// </summary>
        public static readonly int InlineResourcesHorizontalPageSize = 6;
        public static readonly int InlineResourcesVerticalPageSize = 10;

        /// <summary>
        /// A fixed unique name in brackets, built from the query token and a constant identifier.
        /// </summary>
        public static readonly string NullSectionUniqueName = "[" + QueryConstants.PelvazoToken +
                                                              ":275738c9-e44f-4053-8fac-2e9b9f7a3422]";

        public Boolean FreezePanes { get; set; }

        /// <summary>
        /// DrillThroughCellSet clamps this to at most 500 when defaults are applied and when it is
        /// loaded.
        /// </summary>
        public Int32 HorizontalPageSize { get; set; }

        public Int32 VerticalPageSize { get; set; }

        public String MasterCellHeight { get; set; }

        public DisplayAxis DisplayAxes { get; set; }

        public Boolean DisableLinkAttributes { get; set; }

        public SerializableDictionary<NodeAddress, SerializableDictionary<StyleProperty, String>> HeaderStyles { get; set; }

        public BiSerializableDictionary<IPelvazoHierarchy, SerializableDictionary<StyleProperty, String>>
            HierarchyHeaderStyles { get; set; }

        public SerializableDictionary<CellAddress, SerializableDictionary<StyleProperty, String>> RowAndColumnStyles { get; set; }

        public SerializableDictionary<CellAddress, SerializableDictionary<StyleProperty, String>> CellStyles { get; set; }

        public SerializableHashSet<IPelvazoMemberProperty> MemberProperties { get; set; }

        /// <summary>
        /// Starting with empty collections lets lookups run without null checks. The setters are
        /// public, though, so a caller can still replace them.
        /// </summary>
        public PivotTableAppearanceSettings()
        {
            HeaderStyles = new SerializableDictionary<NodeAddress, SerializableDictionary<StyleProperty, string>>();
            HierarchyHeaderStyles = new BiSerializableDictionary<IPelvazoHierarchy, SerializableDictionary<StyleProperty, string>>();
            RowAndColumnStyles = new SerializableDictionary<CellAddress, SerializableDictionary<StyleProperty, string>>();
            MemberProperties = new SerializableHashSet<IPelvazoMemberProperty>();
            CellStyles = new SerializableDictionary<CellAddress, SerializableDictionary<StyleProperty, string>>();
        }

        public string GetCellColor(IPelvazoTuple tuple)
        {
            return GetColorFromMembers(tuple.Members);
        }

        /// <summary>
        /// Returns null when no style dictionary is stored for the address. Otherwise it returns
        /// the BackgroundColor entry passed through NullIfEmpty.
        /// </summary>
        public string GetRowOrColumnColor(IPelvazoTuple tuple)
        {
            CellAddress cellAddress = new CellAddress(tuple.Members);
            SerializableDictionary<StyleProperty, string> dictionary = RowAndColumnStyles.GetOrDefault(cellAddress);

            if (dictionary == null)
            {
                return null;
            }

            return dictionary.GetOrDefault(StyleProperty.BackgroundColor).NullIfEmpty();
        }

        /// <summary>
        /// A match needs an equal CellAddress key built from the same members; a missing dictionary
        /// gives null.
        /// </summary>
        private string GetColorFromMembers(IEnumerable<IPelvazoMember> members)
        {
            CellAddress cellAddress = new CellAddress(members);
            SerializableDictionary<StyleProperty, string> dictionary = CellStyles.GetOrDefault(cellAddress);

            if (dictionary == null)
            {
                return null;
            }

            return dictionary.GetOrDefault(StyleProperty.BackgroundColor).NullIfEmpty();
        }
    }
}
