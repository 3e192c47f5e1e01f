/*
 * Hosts a rich text editor for one RichTextObject, along with an optional title context resource
 * and a theme manager. Prepare stores the display args; on first load OnInit copies their values
 * into the state pocket and fills the editor view. On every request the editor is wired to an
 * evaluator built from the pocket values. OK returns the object and the title context Id, Remove
 * returns only the Id, and Cancel returns neither.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public partial class RichTextEditorPopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys
    {
        public string Title
        {
            get { return TitleLabel.Text; }
            set { TitleLabel.Text = value; }
        }

        public RichTextPopupDisplayArgs DisplayArgs { get; set; }

        /// <summary>
        /// Supplied through the constructor's injection lambda and used in OnInit to build the
        /// editor's evaluator.
        /// </summary>
        private IRichTextEvaluatorFactory _evaluatorFactory;
        
        public RichTextEditorPopup()
        {
            FakeInjection.Construct.With((IRichTextEvaluatorFactory evaluatorFactory) =>
            {
                _evaluatorFactory = evaluatorFactory;
            });
        }

        private const string ResourceInstanceKey = "ResourceInstance";
        private RichTextObject ResourceInstance
        {
            get { return StatePocket[ResourceInstanceKey] as RichTextObject; }
            set { StatePocket[ResourceInstanceKey] = value; }
        }

        public Resource TitleContext
        {
            // The cast accepts null, which TitleContextId turns into Guid.Empty.
            get { return (Resource)StatePocket["TitleContext"]; }
            set { StatePocket["TitleContext"] = value; }
        }

        public IThemeManager ThemeManager
        {
            get { return (IThemeManager)StatePocket["ThemeManager"]; }
            set { StatePocket["ThemeManager"] = value; }
        }

        public override void Prepare(ModalPopupDisplayArgs displayArgs)
        {
            // An args object of the wrong type also ends up here as null and raises
            // ArgumentNullException.
            var args = displayArgs as RichTextPopupDisplayArgs;
            if (args == null)
            {
                throw new ArgumentNullException("displayArgs");
            }

            DisplayArgs = args;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // DisplayArgs is only read on the first load; later requests rely on the values copied
            // into the state pocket here.
            if (FirstTimeLoaded)
            {
                TitleContext = DisplayArgs.TitleContext;
                ResourceInstance = DisplayArgs.RichTextObject;
                ThemeManager = DisplayArgs.ThemeManager;
            }

            // The evaluator and theme manager are set on every request from the pocket values,
            // because DisplayArgs is not available on postbacks.
            Editor.Evaluator = _evaluatorFactory.Create(ResourceInstance, TitleContext);
            Editor.ThemeManager = ThemeManager;
            // The editor's view is filled from the content only once, on the first load.
            if (FirstTimeLoaded) Editor.UpdateViewFromContent();
        }

        protected void Ok_Click(object sender, EventArgs e)
        {
            InvokeClosed(new RichTextPopupClosedEventArgs
                              {
                                  Action = RichTextPopupClosedEventArgs.TextSelectedAction,
                                  TitleContextId = TitleContextId,
                                  RichTextObject = ResourceInstance
                              });
        }

        protected void Cancel_Click(object sender, EventArgs e)
        {
            InvokeClosed(new RichTextPopupClosedEventArgs
                              {
                                  Action = ModalPopupClosedEventArgs.CommonActions.Cancel
                              });
        }

        protected void Remove_Click(object sender, EventArgs e)
        {
            InvokeClosed(new RichTextPopupClosedEventArgs
                              {
                                  Action = RichTextPopupClosedEventArgs.TextRemovedAction,
                                  TitleContextId = TitleContextId
                              });
        }

        private Guid TitleContextId
        {
            // Guid.Empty stands for "no title context".
            get { return TitleContext == null ? Guid.Empty : TitleContext.Id; }
        }
    }

    [Serializable]
    public class RichTextPopupDisplayArgs : ModalPopupDisplayArgs
    {
        public RichTextObject RichTextObject { get; set; }
        public Resource TitleContext { get; set; }
        public IThemeManager ThemeManager { get; set; }
    }

    [Serializable]
    public class RichTextPopupClosedEventArgs : ModalPopupClosedEventArgs
    {
        public const string TextSelectedAction = "TextSelected";
        public const string TextRemovedAction = "TextRemoved";

        public Guid TitleContextId { get; set; }
        public RichTextObject RichTextObject { get; set; }
    }
}
