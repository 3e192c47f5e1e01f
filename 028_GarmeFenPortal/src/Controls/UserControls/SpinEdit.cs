/*
 * A numeric spinner control: OnInit builds a one-cell table holding a text box and up and down
 * buttons, OnPreRender copies the public settings onto that table and registers the control with
 * the page's ScriptManager, and GetScriptDescriptors passes limits, step, initial value and
 * handler names to a client component. The server reads the entered number back through IntValue
 * or DoubleValue.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls
{
    public class SpinEdit : BaseControl, IScriptControl
    {
        private Table _spinTable;
        private TextBox _spinText;
        private bool _enabled = true;

        public string ClientValueChangedEvent { get; set; }
        public string ClientInitEvent { get; set; }
        public bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public string Tooltip { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// Writes to the base class's attribute collection, whereas the Attributes property below
        /// returns the dictionary that OnPreRender copies onto the inner table.
        /// </summary>
        public string CssClass
        {
            get => base.Attributes["class"];
            set => base.Attributes["class"] = value;
        }

        public IDictionary<string, string> Attributes => _tableAttributes;
        public Dictionary<string, string> _tableAttributes = new Dictionary<string, string>();
        private int _valueChangedDelay = 1500;
        public int ValueChangedDelay
        {
            get => _valueChangedDelay;
            set => _valueChangedDelay = value;
        }

        public int Columns { get; set; }

        public SpinEditType NumberType { get; set; }

        public bool ShowLeadingZeros { get; set; }

        public bool ShowMinimumAsBlank { get; set; }

        public double InitialValue { private get; set; }

        /// <summary>
        /// If the text box has no text, falls back to the raw posted form field keyed by the text
        /// box's UniqueID and caches it in the box.
        /// </summary>
        private string SpinText
        {
            get
            {
                if (_spinText.Text.IsNullOrEmpty())
                {
                    _spinText.Text = Request.Form[_spinText.UniqueID];
                }

                return _spinText.Text;
            }
        }

        /// <summary>
        /// Empty or non-numeric text makes this throw FormatException; parsing uses the shared
        /// formatting culture, as DoubleValue does.
        /// </summary>
        public int IntValue
        {
            get { return Convert.ToInt32(SpinText, GarmeFen.Core.Cultures.CurrentCultures.Formatting); }
        }

        public float DoubleValue
        {
            get { return float.Parse(SpinText, GarmeFen.Core.Cultures.CurrentCultures.Formatting); }
        }

        public float Increment { get; set; }

        private float _maxValue;
        public float MaxValue
        {
            get => _maxValue;
            set
            {
                // A float cannot hold int.MaxValue, which becomes 2147483648f, just outside the
                // int range. It is replaced by 2147483520f, the largest float below that, so the
                // limit still converts to an int.
                if (value == 2147483648f)
                    value = 2147483520f;
                _maxValue = value;
            }
        }

        public float MinValue { get; set; }

        protected override bool RenderTag
        {
            get { return true; }
        }

        /// <summary>
        /// Builds the child controls during Init so they exist before view state and posted data
        /// are loaded.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            _spinTable = new Table();
            _spinTable.ID = "SpinEditTable";
            _spinTable.CssClass = "spinEdit";
            _spinTable.CellPadding = 0;
            _spinTable.CellSpacing = 0;
            var row = new TableRow();
            var cell = new TableCell();
            _spinText = new TextBox();
            _spinText.ID = "SpinValueInput";
            _spinText.CssClass = "spinValue ui-input";
            var up = new Panel();
            var down = new Panel();
            up.CssClass = "up button";
            up.Controls.Add(new Literal { Text = "▲" });
            down.CssClass = "down button";
            down.Controls.Add(new Literal { Text = "▼" });
            cell.Controls.Add(_spinText);
            cell.Controls.Add(up);
            cell.Controls.Add(down);
            row.Cells.Add(cell);
            _spinTable.Rows.Add(row);
            this.Controls.Add(_spinTable);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Out-of-range values fall back to MinValue. Both limits default to 0, so with
            // MinValue 0, MaxValue 10 and InitialValue 15, the value becomes 0.
            if (InitialValue < MinValue || InitialValue > MaxValue)
            {
                InitialValue = MinValue;
            }

            ScriptManager.GetCurrent(this.Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);

            _spinTable.Enabled = _spinText.Enabled = Enabled;
            _spinTable.ToolTip = Tooltip;

            foreach (var attribute in Attributes)
            {
                _spinTable.Attributes[attribute.Key] = attribute.Value;
            }
            // Without a width, the box is sized by Columns, defaulting to 3. Otherwise 21 is taken
            // off for the buttons, so Width 100 gives a text width of 79.
            if (Width == 0)
            {
                _spinText.Columns = Columns > 0 ? Columns : 3;
            }
            else
            {
                _spinText.Width = Width - 21;
            }
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var desc = new EscapedScriptControlDescriptor(typeof (SpinEdit).FullName, this.ClientID);
            desc.AddProperty("InputType", NumberType.ToString());
            desc.AddProperty("ShowLeadingZeros", ShowLeadingZeros);
            desc.AddProperty("Increment", Increment);
            desc.AddProperty("LowerLimit", MinValue);
            desc.AddProperty("UpperLimit", MaxValue);
            // Integer types receive a rounded value; Convert.ToInt32 rounds halves to even, so 2.5
            // gives 2.
            desc.AddProperty("InitialValue", NumberType == SpinEditType.Float ? InitialValue : Convert.ToInt32(InitialValue));
            // Script properties are emitted as raw script, so a handler name becomes a function
            // reference and a missing one becomes the literal null.
            desc.AddScriptProperty("InitHandler", ClientInitEvent ?? "null");
            desc.AddScriptProperty("OnChangedHandler", ClientValueChangedEvent ?? "null");
            desc.AddProperty("ValueChangedDelay", ValueChangedDelay);
            desc.AddProperty("Enabled", this.Enabled);
            desc.AddProperty("ShowMinimumAsBlank", this.ShowMinimumAsBlank);
            yield return desc;
        }

        /// <summary>
        /// Yields no references, so this control registers no script files of its own.
        /// </summary>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

    }
}
