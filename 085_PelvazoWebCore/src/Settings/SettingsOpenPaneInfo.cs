/*
 * Pane-opening info for settings items that adds an image content path to OpenPaneInfo and fills
 * the inherited settings from the constructor arguments.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Settings
{
  [UsedInTypeScript]
  public class SettingsOpenPaneInfo : OpenPaneInfo
  {
    public ContentPath ImageContentPath { get; set; }

    public SettingsOpenPaneInfo(PaneType paneType, string templatePath, string title, ContentPath imageContentPath = null, IconName iconName = null, string parametersJson = null, string clientControlType = null)
    {
      TemplatePath = templatePath;
      Title = title;
      ImageContentPath = imageContentPath;
      IconName = iconName;
      ParametersJson = parametersJson;
      ClientControlType = clientControlType;
      PaneType = paneType;
      // The icon path follows the image content path and stays null when no image is given.
      IconPath = imageContentPath?.Path;
    }

  }
}
