/*
 * A filter pane rendered as a div. During OnInit it adds a slicer and a parameter view as
 * children, each according to its flag. It also registers itself with the page's ScriptManager so
 * a client object named after its full type name is created for its element.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls
{
    public class QueryParameterContainer : WebControl, IScriptControl
    {
        #region Private Fields
        private WebFormSimpleSlicer _simpleSlicer;
        private SimpleParameterView _simpleParameterView;
        #endregion

        #region Public Properties
        /// <summary>
        /// The constructor sets both flags to true, and they are read only in OnInit. To leave out
        /// a child they must be changed before initialization; later changes have no effect.
        /// </summary>
        public bool HasSlicer { get; set; }
        public bool HasParameters { get; set; }
        #endregion

        #region Constructors
        public QueryParameterContainer()
        {
            HasSlicer = true;
            HasParameters = true;

            ControlStyle.CssClass = "filterPane";
        }
        #endregion

        #region OnInit
        protected override  void OnInit(EventArgs e)
        {
 	        base.OnInit(e);

            // The slicer is added before the parameter view, which fixes their order among the
            // child controls.
            AddSimpleSlicer();
            AddSimpleParameterView();
        }

        private void AddSimpleParameterView()
        {
            if (HasParameters)
            {
                _simpleParameterView = new SimpleParameterView();
                Controls.Add(_simpleParameterView);
            }
        }

        private void AddSimpleSlicer()
        {
            if(HasSlicer)
            {
                _simpleSlicer = new WebFormSimpleSlicer();
                // The slicer joins the control tree through its Control property, while the slicer
                // object itself stays reachable through SimpleSlicer.
                Controls.Add(_simpleSlicer.Control);
            }
        }
        #endregion

        #region Overrides
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Null before OnInit has run, or when HasSlicer was false at that point; the same holds
        /// for SimpleParameterView.
        /// </summary>
        public WebFormSimpleSlicer SimpleSlicer
        {
            get { return _simpleSlicer; }
        }

        public SimpleParameterView SimpleParameterView
        {
            get { return _simpleParameterView; }
        }
        #endregion

        #region IScriptControl Implementation

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // GetCurrent returns null when the page has no ScriptManager, so this control requires
            // one on the page.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }


        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            yield return new ExtractableScriptControlDescriptor(typeof(QueryParameterContainer).FullName, ClientID);
            
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            return Array.Empty<ScriptReference>();
        }
        #endregion
    }
}
