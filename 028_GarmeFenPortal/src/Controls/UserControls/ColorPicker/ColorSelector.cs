/*
 * Renders the shared swatch picker. During init it fills a placeholder with a fixed grid of empty
 * swatch cells and sets the localized labels. Before rendering it registers with the
 * ScriptManager, so its client object receives the grid size, global object name, apply text and a
 * transparent color entry. The grid's markup and the client's row and column counts come from the
 * same two fields, so they stay in step.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;
using GarmeFen.Resources.Themes;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ColorPicker
{
    public class ColorSelector : BaseControl, IScriptControl
    {
        protected PlaceHolder SwatchSelectorPlaceholder;
        protected HtmlGenericControl DefaultColor;
        protected Label DefaultLabel;
        protected Label MoreColorsLabel;

        /// <summary>
        /// Shared static layout values. Rows and Columns also feed the client descriptor, so
        /// changing them alters both the markup and what the script is told.
        /// </summary>
        private static string TableCss = "swatchTable";
        private static int Rows = 6;
        private static int Columns = 8;
        private static string CellSize = "13px";
        /// <summary>
        /// A single shared instance whose Expression and Value are both the CSS keyword
        /// "transparent", with a localized caption.
        /// </summary>
        private static readonly ComponentValueInfo TransparentColorInfo 
            = new ComponentValueInfo
              {
                  Expression = "transparent", 
                  Value = "transparent", 
                  Caption = ColorPickerText.Label_Transparent,
              };
        public string ClientGlobalObjectName { get; set; }

        protected override bool RenderTag => true;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            DefaultLabel.Text = ColorPickerText.Label_Default;
            MoreColorsLabel.Text = ColorPickerText.Label_MoreColors;
            
            var swatchTable = new Table();

            swatchTable.CssClass = TableCss;
            swatchTable.CellSpacing = 0;
            swatchTable.CellPadding = 0;
            swatchTable.Style["border-collapse"] = "separate";
            // Builds Rows × Columns cells, which is 6 × 8 = 48 with the current values. Each cell
            // holds a 13px square div.
            for (int i = 0; i < Rows; i++)
            {
                var row = new TableRow();
                swatchTable.Rows.Add(row);
                for (int j = 0; j < Columns; j++)
                {
                    var cell = new TableCell();
                    row.Cells.Add(cell);

                    // Use a div for the cell contents to allow consistency across different browsers.
                    var cellContent = new HtmlGenericControl("div");
                    cellContent.Style["height"] = cellContent.Style["width"] = CellSize;
                    // unselectable="on" on both the cell and its div keeps older Internet Explorer
                    // versions from starting a text selection when a swatch is clicked.
                    cell.Attributes["unselectable"] = cellContent.Attributes["unselectable"] = "on";
                    cell.Controls.Add(cellContent);
                }
            }
            SwatchSelectorPlaceholder.Controls.Add(swatchTable);

            // The default-color preview gets the same 13px size as the swatches.
            DefaultColor.Style["width"] = DefaultColor.Style["height"] = CellSize;
        }

        protected override void OnPreRenderWhenRendering(EventArgs e)
        {
            base.OnPreRenderWhenRendering(e);
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new EscapedScriptControlDescriptor(typeof(ColorSelector).FullName, ClientID);
            descriptor.AddProperty("NumRows", Rows);
            descriptor.AddProperty("NumColumns", Columns);
            descriptor.AddProperty("GlobalObjectName", ClientGlobalObjectName);
            descriptor.AddProperty("OkText", ControlText.Label_Apply);
            descriptor.AddProperty("TransparentColorInfo", TransparentColorInfo);
            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }
    }
}
