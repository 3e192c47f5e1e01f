using System;
using System.Web.UI;
using Newtonsoft.Json.Linq;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// A control with no markup that the client posts commands to (<c>__doPostBack(uniqueId, argument)</c>): the
    /// argument is a JSON object whose <c>Command</c> names the command and whose other properties are its arguments
    /// (written from its users, PortalBody and InteractiveResourceControlContainer; the client script isn't in the
    /// tree). Commands no subclass handles are ignored.
    /// </summary>
    public class PostbackCommandManager : Control, IPostBackEventHandler
    {
        public void RaisePostBackEvent(string eventArgument)
        {
            var command = JObject.Parse(eventArgument);
            HandleCommand((string)command["Command"], command);
        }

        protected virtual void HandleCommand(string command, JObject arguments)
        {
        }
    }

    /// <summary>
    /// The resource pane's commands: switch the view mode (saving first when asked) and set the resource's connection.
    /// </summary>
    public class ResourceControlPostbackCommandManager : PostbackCommandManager
    {
        public event EventHandler<SwitchViewModeEventArgs> SwitchViewMode;

        public event EventHandler<SetConnectionEventArgs> SetConnection;

        protected override void HandleCommand(string command, JObject arguments)
        {
            switch (command)
            {
                case nameof(SwitchViewMode):
                    SwitchViewMode?.Invoke(this, arguments.ToObject<SwitchViewModeEventArgs>());
                    break;
                case nameof(SetConnection):
                    SetConnection?.Invoke(this, arguments.ToObject<SetConnectionEventArgs>());
                    break;
            }
        }
    }

    public class SwitchViewModeEventArgs : EventArgs
    {
        public ResourceControlType ViewMode { get; set; }
        public bool SaveResource { get; set; }
        public bool Force { get; set; }
    }

    public class SetConnectionEventArgs : EventArgs
    {
        public SetConnectionInfo ConnectionInfo { get; set; }
    }

    /// <summary>The data source, database and cube the user picked.</summary>
    public class SetConnectionInfo
    {
        public Guid DataSourceId { get; set; }
        public string DatabaseName { get; set; }
        public string CubeId { get; set; }
    }
}
