/*
 * An UpdatePanel that starts in conditional mode, lets callers ask for a refresh that is skipped
 * once rendering has begun, and renders an optional full-height style plus its own attribute
 * collection. AttemptUpdate and Render share the _canCallUpdate flag. Render clears it, so
 * AttemptUpdate calls that come after rendering starts do nothing instead of reaching Update.
 */
using System;
using System.Web;
using System.Web.UI;
using Serilog;

namespace GarmeFen.Portal.Controls
{
    public class PelvazoUpdatePanel : UpdatePanel
    {
        private bool _fullHeight;
        private bool _canCallUpdate = true;

        public PelvazoUpdatePanel()
        {
            UpdateMode = UpdatePanelUpdateMode.Conditional;
        }

        public new bool RequiresUpdate { get { return base.RequiresUpdate; } }

        public bool FullHeight
        {
            get { return _fullHeight; }
            set { _fullHeight = value; }
        }

        public void AttemptUpdate()
        {
            // Update is requested only in Conditional mode. An InvalidOperationException from
            // Update is logged as a warning and not rethrown.
            if (_canCallUpdate && UpdateMode == UpdatePanelUpdateMode.Conditional)
            {
                try
                {
                    Update();
                }
                catch (InvalidOperationException e)
                {
                    Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
                }
            }
        }

        /// <summary>
        /// The panel's own attributes, rendered on its outer element: Mono 6.8's UpdatePanel has no Attributes, and its
        /// JIT refuses a method that calls a missing member.
        /// </summary>
        public new AttributeCollection Attributes { get; } = new AttributeCollection(new StateBag(true));

        public string CssClass
        {
            get { return Attributes["class"]; }
            set { Attributes["class"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            _canCallUpdate = false;
            // The height style and the attributes are added to the writer before base.Render, so
            // they apply to the next element it opens.
            if (FullHeight)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
            }
            Attributes.AddAttributes(writer);
            base.Render(writer);
        }
    }
}
