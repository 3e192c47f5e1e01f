/*
 * Serializable models exchanged between the pivot table client and the server. They are a header
 * whose kind is derived only from its CSS class, a cell position, and a plain bag of pivot table
 * display settings.
 */
using System;
using System.Web.UI.WebControls;
using Pelvazo.Attributes;
using GarmeFen.Core;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [Serializable]
    [AllowLegacyDeserialization]
    public class ClientHeader
    {
        private string _headerCssClass;

        public string HeaderCssClass
        {
            get { return _headerCssClass; }
            // The setter is tagged for XML serialization; all three header kind properties below
            // are derived from this value.
            [ForXmlSerializationOnly]
            set { _headerCssClass = value; }
        }

        /// <summary>
        /// Each kind test is an exact, case-sensitive string comparison, so a class string with
        /// extra classes or different casing matches no kind.
        /// </summary>
        public bool IsColumnHeader
        {
            get { return HeaderCssClass == PivotTableCssHelper.ColumnHeaderClass; }
        }

        public bool IsRowHeader
        {
            get { return HeaderCssClass == PivotTableCssHelper.RowHeaderClass; }
        }

        public bool IsHierarchyHeader
        {
            get { return HeaderCssClass == PivotTableCssHelper.RowHeaderSectionHeaderClass; }
        }

        public int MinIndex { get; set; }

        public int NodeLevel { get; set; }

        /// <summary>
        /// Returns the argument that matches the header kind, testing column, then row, then
        /// section. A null or unrecognized class throws InvalidOperationException. Example: a
        /// header whose class equals RowHeaderClass returns row.
        /// </summary>
        public T SwitchOnType<T>(T column, T row, T section)
        {
            if (IsColumnHeader) return column;
            if (IsRowHeader) return row;
            if (IsHierarchyHeader) return section;
            throw new InvalidOperationException("Trying to switch on unknown header type.");
        }

    }

    [Serializable]
    [AllowLegacyDeserialization]
    public class ClientCell
    {
        public int Row { get; set; }
        public int Col { get; set; }
    }

    /// <summary>
    /// Settings bag with plain backing fields and no validation, so DisplayAxes and CurrentPage
    /// accept any int, including negatives.
    /// </summary>
    [Serializable]
    public class PivotTableConfig
    {
        private string containerId;
        private string statePocketKey;
        private PivotTableModules enabledModules;
        private string okText;
        private string cancelText;
        private string memberPropertiesPopupContainerId;
        private int displayAxes;
        private bool freezePanes;
        private int currentPage;

        public string ContainerId
        {
            get { return containerId; }
            set { containerId = value; }
        }

        public string StatePocketKey
        {
            get { return statePocketKey; }
            set { statePocketKey = value; }
        }

        public PivotTableModules EnabledModules
        {
            get { return enabledModules; }
            set { enabledModules = value; }
        }

        public string OkText
        {
            get { return okText; }
            set { okText = value; }
        }

        public string CancelText
        {
            get { return cancelText; }
            set { cancelText = value; }
        }

        public string MemberPropertiesPopupContainerId
        {
            get { return memberPropertiesPopupContainerId; }
            set { memberPropertiesPopupContainerId = value; }
        }

        public int DisplayAxes
        {
            get { return displayAxes; }
            set { displayAxes = value; }
        }

        public bool FreezePanes
        {
            get { return freezePanes; }
            set { freezePanes = value; }
        }

        public int CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
            }
        }
    }
}
