/*
 * Shows a grid of template images inside a drop-down popup and gives its element ids to the client
 * script. PlaceholderTemplateInformation describes one template: its name, tooltip and optional
 * image. The grid control collects these in Items and binds them during PreRender. Each bound row
 * gets an image whose URL is either the supplied content image or a generated button showing the
 * name. The client descriptor carries the placeholder id, the hover and popup element ids, and the
 * popup delay.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controllers;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.QueryPlaceholders
{
   public class PlaceholderTemplateInformation
   {
      /// <summary>
      /// Name and tooltip come from the resource's localized values. AlternativeNames, IconName and
      /// IsSymbol are left unset here.
      /// </summary>
      public PlaceholderTemplateInformation(Resource templateResource, ContentPath image)
      {
         Id = templateResource.Id;
         Name = templateResource.Name.Value;
         Image = image;
         ToolTip = templateResource.Description.Value;
      }

      public Guid Id { get; set; }

      public string Name { get; set; }

      public List<string> AlternativeNames { get; set; }

      public ContentPath Image { get; set; }

      public IconName IconName { get; set; }

      public bool IsSymbol { get; set; }

      public string GetImageUrl()
      {
         if (Image != null)
         {
            return ContentUrlResolver.Instance.Create(Image);
         }
         // Without an image, the generated button is 50 wide for names longer than one character
         // and 30 for a single character. For example, "Sum" gives 50 and "+" gives 30.
         var displayWidth = Name.Length > 1 ? 50 : 30;
         return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.Images.TemplateIcons.FormulaButton.xaml",
                                                      new UrlParameter("Text", Name),
                                                      new UrlParameter("Width", displayWidth.ToPlainString()));
      }

      public string ToolTip { get; set; }
   }

   public class PlaceholderTemplateGrid : UserControl, IScriptControl
   {
      protected HtmlGenericControl GridContainer;
      protected Label DropDownIcon;
      protected Panel DropDownPanel;
      protected DataList TemplateGrid;

      internal const int DefaultPopupDelay = 900;
      internal const int FormulaPlaceholderPopupDelay = 100;

      //For now using DataItem to nest images within grid -
      //This was the simplest way, other options included explicitly 
      //constructing grid, and adding controls to each.

      protected void TemplateGrid_ItemDataBound(object sender, DataListItemEventArgs e)
      {
         // The cast relies on the data source holding PlaceholderTemplateInformation objects,
         // which BindTemplateGrid ensures by binding _items.
         var template = (PlaceholderTemplateInformation)e.Item.DataItem;
         var image = new Image
         {
            ImageUrl = template.GetImageUrl(),
            ToolTip = template.ToolTip,
            CssClass = $"PlaceholderTemplateImage {(template.Image == null ? "calc" : "regular")}"
         };
         image.Attributes["guid"] = template.Id.ToString();
         image.Attributes["name"] = template.Name;
         e.Item.Controls.Add(image);
      }

      private readonly List<PlaceholderTemplateInformation> _items = new List<PlaceholderTemplateInformation>();
      private int _maxColumns = 20;

      /// <summary>
      /// Sent to the client unchanged as the PopupDelay property.
      /// </summary>
      public int PopupDelay { get; set; } = DefaultPopupDelay;

      protected override void OnPreRender(EventArgs e)
      {
         base.OnPreRender(e);
         // Items added before PreRender are shown. The control then registers with the page's
         // ScriptManager, so a ScriptManager must be present on the page.
         BindTemplateGrid();
         ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
         ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
      }

      public void BindTemplateGrid()
      {
         // The column count is capped by the item count. With MaxColumns 20, 5 items give 5
         // columns and 30 items give 20 per row. With no items it is 0.
         TemplateGrid.RepeatColumns = Math.Min(MaxColumns, _items.Count);
         TemplateGrid.DataSource = _items;
         TemplateGrid.DataBind();
      }

      public ICollection<PlaceholderTemplateInformation> Items => _items;

      public int MaxColumns
      {
         get { return _maxColumns; }
         set
         {
            // Zero or a negative value throws, which keeps the column count positive whenever
            // there are items.
            if (value <= 0)
            {
               throw new ArgumentException("value cannot be less than one", nameof(value));
            }
            _maxColumns = value;
         }
      }

      public Guid PlaceholderGuid { get; set; }

      public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
      {
         // The client component is named after this class's full type name and attached to
         // GridContainer.
         var descriptor = new ExtractableScriptControlDescriptor(typeof(PlaceholderTemplateGrid).FullName, GridContainer.ClientID);
         descriptor.AddProperty("PlaceholderId", PlaceholderGuid);
         descriptor.AddProperty("HoverElementID", DropDownIcon.ClientID);
         descriptor.AddProperty("PopupElementID", DropDownPanel.ClientID);
         descriptor.AddProperty("PopupDelay", PopupDelay);
         yield return descriptor;
      }

      public IEnumerable<ScriptReference> GetScriptReferences()
      {
         yield break;
      }
   }
}
