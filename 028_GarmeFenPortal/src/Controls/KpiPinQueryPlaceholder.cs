/*
 * Presents KPI pins as a query-designer placeholder. Its tabs come from a static data-source
 * function applied to the helper's display query. A second static function, for pin defaults, is
 * kept alongside it. When bound, it sets the constant-pin default template on the control, offers
 * only a remove action in its tab menu, and keeps its control from being resized.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Typed placeholder for pins that can be dropped onto the query designer.
    /// </summary>
    [Serializable]
    class KpiPinQueryPlaceholder : TypedQueryPlaceholder
    {
        /// <summary>
        /// These delegates are stored in a serializable object, so the constructor only accepts
        /// ones without a target instance.
        /// </summary>
        private GetKpiPinDataSource _getKpiPinDataSource;
        private SetPinDefaults _setPinDefaults;
        private KpiPlaceholderType _placeholderType;

        public GetKpiPinDataSource GetKpiPinDataSource { get { return _getKpiPinDataSource; } }

        public SetPinDefaults SetPinDefaults { get { return _setPinDefaults; } }

        public KpiPlaceholderType PlaceholderType { get { return _placeholderType; } }

        public KpiPinQueryPlaceholder(QueryPlaceholder queryPlaceholder, KpiPlaceholderType placeholderType, GetKpiPinDataSource getKpiPinDataSource,
            SetPinDefaults setPinDefaults, InlineTemplateType inlineTemplates) : base(queryPlaceholder, inlineTemplates)
        {
            // A delegate to a static method has a null Target, so any instance-method delegate is
            // rejected here.
            if (getKpiPinDataSource.Target != null) { throw new ArgumentException("Delegate function must be static.", "getKpiPinDataSource"); }
            if (setPinDefaults.Target != null) { throw new ArgumentException("Delegate function must be static.", "setPinDefaults"); }
            _getKpiPinDataSource = getKpiPinDataSource;
            _setPinDefaults = setPinDefaults;
            _placeholderType = placeholderType;
        }

        public override IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper)
        {
            return _getKpiPinDataSource(helper, helper.DisplayQuery);
        }

        public override void Bind(PlaceholderHelper helper)
        {
            base.Bind(helper);
            // Runs after the base has cleared and refilled the tabs. It changes only the control,
            // so a later UpdatePlaceholderControl call puts the template copied at construction
            // back.
            QueryPlaceholder.DefaultTemplate = SystemResources.ConstantPin;
        }

        public override FieldType FieldType
        {
            get { return FieldType.KpiPinField; }
        }

        public override IPlaceholderTabContext GetTabContextForPlaceholder(PlaceholderHelper placeholderHelper, TabMenuItemsArgs request)
        {
            // Pins get a tab menu limited to removal instead of the default query tab context.
            return new RemoveOnlyPlaceholderTabContext(request);
        }

        public override void UpdatePlaceholderControl(QueryPlaceholder queryPlaceholder, string statePocketKey, int size)
        {
            base.UpdatePlaceholderControl(queryPlaceholder, statePocketKey, size);
            // Applied after the base update, so the base's settings stay and resizing is always
            // turned off.
            queryPlaceholder.Resizable = false;
        }
    }
}
