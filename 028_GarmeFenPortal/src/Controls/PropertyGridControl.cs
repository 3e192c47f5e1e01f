/*
 * Builds and renders a server-side property grid for the object that an
 * IPropertyGridObjectAccessor type returns. Assigning SelectedObjectAccessor runs CreateGrid,
 * which turns the object's browsable properties into a control tree. That tree holds sorted
 * categories, sorted items, and hidden sub-item rows wherever a property's converter exposes
 * nested properties. Each node writes its own markup, with CSS classes keyed by the grid's
 * ClientID. The client component receives only the accessor's type name, which the static
 * SetPropertyValue and GetPropertyDescription methods use to recreate the accessor and reach the
 * same object on callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Core.Settings;
using GarmeFen.Portal.Controls.PropertyGrid;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Helpers;
using Pelvazo.Exceptions;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls
{
  public class PropertyGridControl : BaseControl, IScriptControl
  {
    private bool isreadonly;
    /// <summary>
    /// Holds the accessor type, not the object; the object is fetched anew on every SelectedObject
    /// read.
    /// </summary>
    private Type _selectedObjectAccessor;
    private bool showHelp = true;
    /// <summary>
    /// Items in display order, each sub-item directly after its parent; refilled by CreateGrid.
    /// </summary>
    private ArrayList proplist = new ArrayList();
    /// <summary>
    /// Every item and sub-item, keyed by its controlid.
    /// </summary>
    private Hashtable properties = new Hashtable();
    /// <summary>
    /// Consumed and incremented by PropertyGridCategory.OnLoad to number category IDs; CreateGrid
    /// sets it back to zero.
    /// </summary>
    private int catcounter;
    /// <summary>
    /// Consumed by PropertyGridItem.OnLoad, but only for top-level items that have sub-items;
    /// CreateGrid sets it back to zero.
    /// </summary>
    private int subcounter;
    private ArrayList catlist = new ArrayList();

    [DefaultValue(true)]
    [Category("Appearance")]
    public bool ShowHelp
    {
      get => this.showHelp;
      set => this.showHelp = value;
    }

    [DefaultValue(false)]
    [Category("Behavior")]
    public bool ReadOnly
    {
      get => this.isreadonly;
      set => this.isreadonly = value;
    }

    /// <summary>
    /// Each read creates a new accessor instance and asks it for the object. It returns null if the
    /// type does not implement the interface, or if anything throws, including an unset accessor
    /// type.
    /// </summary>
    private object SelectedObject
    {
      get
      {
        try
        {
          if (!(Activator.CreateInstance(this.SelectedObjectAccessor) is IPropertyGridObjectAccessor gridObjectAccessor))
            return null;
          return gridObjectAccessor.GetSelectedObject();
        }
        catch (Exception ex)
        {
          return null;
        }
      }
    }

    [Browsable(false)]
    public Type SelectedObjectAccessor
    {
      get => this._selectedObjectAccessor;
      set
      {
        // Assigning the same type again does nothing, so the grid is rebuilt only when the
        // accessor actually changes.
        if (!(value != this._selectedObjectAccessor))
          return;
        this._selectedObjectAccessor = value;
        this.CreateGrid();
      }
    }

    protected override void Render(HtmlTextWriter writer)
    {
      // An invisible grid writes nothing, not even its wrapper div.
      if (!this.Visible)
        return;
      writer.Write("<div id=\"{0}\" style='padding-right:2px' class=\"PG PG_{0}\">", (object) this.ClientID);
      this.RenderChildren(writer);
      writer.Write("</div>");
    }

    protected override void OnPreRender(EventArgs e)
    {
      // ScriptManager.GetCurrent returns null when the page has no ScriptManager, so this control
      // needs one on the page before PreRender.
      ScriptManager.GetCurrent(this.Page).RegisterScriptControl<PropertyGridControl>(this);
      ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors((IScriptControl) this);
      base.OnPreRender(e);
    }

    private void CreateGrid()
    {
      // Without an object the existing child controls and tables are left untouched rather than
      // cleared.
      if (this.SelectedObject == null)
        return;
      this.Controls.Clear();
      this.properties.Clear();
      this.proplist.Clear();
      this.catcounter = 0;
      this.subcounter = 0;
      // Maps category name to a table of property name to item; both levels are sorted later, so
      // insertion order here does not matter.
      Hashtable itemsByCategory = new Hashtable();
      foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this.SelectedObject))
      {
        if (this.IsBrowsable(property))
        {
          // Grouping uses the localized category text, so raw categories that localize to the same
          // text share one category.
          string categoryName = this.SelectedObject.LocalCategoryText(property.Category);
          if (!(itemsByCategory[categoryName] is Hashtable categoryItems))
            itemsByCategory[categoryName] = categoryItems = new Hashtable();
          try
          {
            PropertyGridItem item = new PropertyGridItem(this.SelectedObject, property);
            item.controlid = this.ClientID + "_" + property.Name;
            this.properties[item.controlid] = item;
            object component = this.SelectedObject;
            object propertyValue = null;
            // A getter that throws leaves the value null, and the converter is then asked for
            // nested properties of null.
            try
            {
              propertyValue = property.GetValue(component);
            }
            catch
            {
            }
            // Only converters that expose nested properties (for example an expandable object
            // type) produce sub-items; their browsable descriptors become PropertyGridSubItem
            // rows.
            if (property.Converter.GetPropertiesSupported())
            {
              foreach (PropertyDescriptor propertyDescriptor in property.Converter.GetProperties(propertyValue))
              {
                if (propertyDescriptor.IsBrowsable)
                {
                  PropertyGridItem subItem = new PropertyGridSubItem(this.SelectedObject, propertyDescriptor, item);
                  // For a grid whose ClientID is grid1, property Margin with sub-property Left
                  // gives grid1_Margin_Left.
                  subItem.controlid = this.ClientID + "_" + property.Name + "_" + propertyDescriptor.Name;
                  item.subitems.Add(subItem);
                  this.properties[subItem.controlid] = subItem;
                }
              }
            }
            // Hashtable.Add throws on a duplicate property name. That exception, or any earlier
            // failure in this block, is written into the response, and the property is left out of
            // its category.
            categoryItems.Add(property.Name, item);
          }
          catch (Exception ex)
          {
            this.Page.Response.Write((object) ex);
          }
        }
      }
      this.catlist.Clear();
      // Categories and, below, item names are sorted with the default comparer. For example, Host
      // and Timeout in Network plus Theme in Display render as Display: Theme, then Network: Host,
      // Timeout.
      ArrayList categoryNames = new ArrayList(itemsByCategory.Keys);
      categoryNames.Sort();
      HtmlGenericControl htmlGenericControl = new HtmlGenericControl("div");
      htmlGenericControl.ID = "cats";
      this.Controls.Add(htmlGenericControl);
      foreach (string categoryName in categoryNames)
      {
        PropertyGridCategory propertyGridCategory = new PropertyGridCategory();
        propertyGridCategory.CategoryName = categoryName;
        this.catlist.Add(propertyGridCategory);
        htmlGenericControl.Controls.Add(propertyGridCategory);
        if (itemsByCategory[categoryName] is Hashtable categoryItems)
        {
          ArrayList itemNames = new ArrayList(categoryItems.Keys);
          itemNames.Sort();
          foreach (string key in itemNames)
          {
            PropertyGridItem propertyGridItem = categoryItems[key] as PropertyGridItem;
            this.proplist.Add(propertyGridItem);
            propertyGridCategory.Controls.Add(propertyGridItem);
            // An item with sub-items gets a SubItems container as its child. The container renders
            // them hidden inside the item's own markup, and they are appended to proplist right
            // after their parent.
            if (propertyGridItem.subitems.Count > 0)
            {
              PropertyGridControl.SubItems subItems = new PropertyGridControl.SubItems();
              propertyGridItem.Controls.Add(subItems);
              foreach (PropertyGridItem subitem in propertyGridItem.subitems)
              {
                subItems.Controls.Add(subitem);
                this.proplist.Add(subitem);
              }
            }
          }
        }
      }
      // The footer is added last so it renders below every category.
      this.Controls.Add(new PropertyGridControl.PropertyGridFooter());
    }

    protected virtual bool IsBrowsable(PropertyDescriptor propertyDescriptor)
    {
      // Properties marked with DebugSettingAttribute are hidden unless the ShowDebugSettings
      // portal switch is enabled.
      return propertyDescriptor.IsBrowsable && (!PropertyGridControl.IsDebugSetting(propertyDescriptor) || PortalSwitch.ShowDebugSettings.Enabled);
    }

    private static bool IsDebugSetting(PropertyDescriptor propertyDescriptor)
    {
      return propertyDescriptor.Attributes.OfType<DebugSettingAttribute>().Any<DebugSettingAttribute>();
    }

    public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
    {
      ScriptControlDescriptor scriptControlDescriptor = new EscapedScriptControlDescriptor(typeof (PropertyGridControl).FullName, this.ClientID);
      // Type.ToString gives the namespace-qualified name without an assembly, and Type.GetType in
      // the static methods resolves such a name only from the calling assembly or the core
      // library.
      scriptControlDescriptor.AddProperty("SelectedObjectTypeName", (object) this.SelectedObjectAccessor.ToString());
      yield return scriptControlDescriptor;
    }

    public IEnumerable<ScriptReference> GetScriptReferences()
    {
      // Returns no script references, so this control adds none itself.
      return Array.Empty<ScriptReference>();
    }

    /// <summary>
    /// Resolves the property from the accessor type name, then sets it (or resets it when the value
    /// is empty). It returns the property's string as read back after the change, so the caller
    /// sees the stored result rather than its own input.
    /// </summary>
    internal static string SetPropertyValue(string selectedObjectName, string name, string value)
    {
      try
      {
        PropertyGridControl.Property property = PropertyGridControl.Property.GetProperty(selectedObjectName, name);
        property.SetOrResetPropertyValue(value);
        return property.GetPropertyString();
      }
      catch (LocalizedException ex)
      {
        // Localized errors, such as an invalid input value, pass through unchanged so their
        // message reaches the user.
        throw;
      }
      catch (Exception ex)
      {
        // Any other failure is replaced by a generic localized error that carries the original
        // exception.
        throw new LocalizedException("Unexpected error attempting to set property grid value.", UserControlText.Message_UnexpectedError, ex);
      }
    }

    /// <summary>
    /// Problems with the type name are reported in the result, with Error set and the message in
    /// Description, rather than thrown.
    /// </summary>
    internal static PropertyGridControl.PropertyDescription GetPropertyDescription(
      string selectedObjectName,
      string name)
    {
      PropertyGridControl.PropertyDescription propertyDescription = new PropertyGridControl.PropertyDescription()
      {
        Name = name
      };
      Type type = Type.GetType(selectedObjectName, false);
      if ((object) type == null)
      {
        propertyDescription.Error = true;
        propertyDescription.Description = StringExtensions.FormatWith(PropertyGridText.Error_TypeUnknown, new object[1]
        {
          (object) selectedObjectName
        });
        return propertyDescription;
      }
      // The interface check runs before CreateInstance, so a type that is not an accessor is never
      // instantiated here.
      if (!typeof (IPropertyGridObjectAccessor).IsAssignableFrom(type) || !(Activator.CreateInstance(type) is IPropertyGridObjectAccessor gridObjectAccessor))
      {
        propertyDescription.Error = true;
        propertyDescription.Description = StringExtensions.FormatWith(PropertyGridText.Error_FailedToCreateType, new object[1]
        {
          (object) type.Name
        });
        return propertyDescription;
      }
      object selectedObject = gridObjectAccessor.GetSelectedObject();
      PropertyDescriptor property = TypeDescriptor.GetProperties(selectedObject)[name];
      // Name is overwritten with the localized display name, falling back to the raw name only
      // through what LocalPropertyText returns.
      propertyDescription.Name = selectedObject.LocalPropertyText(name);
      // Prefers a non-empty localized description, otherwise the DescriptionAttribute text from
      // the descriptor.
      propertyDescription.Description = StringExtensions.IsNotEmpty(selectedObject.LocalPropertyDescription(name)) ? selectedObject.LocalPropertyDescription(name) : property.Description;
      propertyDescription.PropertyType = property.PropertyType.Name;
      return propertyDescription;
    }

    /// <summary>
    /// Wraps one property of the accessor's object for string-based get, set and reset; all lookups
    /// happen in the constructor.
    /// </summary>
    internal class Property
    {
      private readonly object _ownerObject;
      private readonly string _ownerObjectName;
      private readonly string _propertyName;
      private readonly PropertyInfo _propertyInfo;
      private readonly TypeConverter _typeConverter;

      internal static PropertyGridControl.Property GetProperty(
        string ownerObjectName,
        string propertyName)
      {
        return new PropertyGridControl.Property(ownerObjectName, propertyName);
      }

      /// <summary>
      /// Order matters here: the owner object must exist before its PropertyInfo is looked up, and
      /// the converter needs that PropertyInfo's type.
      /// </summary>
      private Property(string ownerObjectName, string name)
      {
        this._ownerObjectName = ownerObjectName;
        this._propertyName = name;
        this._ownerObject = this.GetOwnerObject();
        this._propertyInfo = this.GetPropertyInfo();
        this._typeConverter = TypeDescriptor.GetConverter(this._propertyInfo.PropertyType);
      }

      internal string GetPropertyString()
      {
        // Uses the type converter when it can produce a string, otherwise the value's own
        // ToString.
        return !this.CanConvertToString() ? this._propertyInfo.GetValue(this._ownerObject, (object[]) null).ToString() : this.ConvertToString(this._propertyInfo.GetValue(this._ownerObject, (object[]) null));
      }

      internal void SetOrResetPropertyValue(string propertyValue)
      {
        // A null or empty string means "restore default" rather than "store empty".
        if (StringExtensions.IsNullOrEmpty(propertyValue))
          this.ResetPropertyValue();
        else
          this.SetPropertyValueFromString(propertyValue);
      }

      /// <summary>
      /// Throws ArgumentException when the name does not resolve to a type implementing
      /// IPropertyGridObjectAccessor.
      /// </summary>
      internal object GetOwnerObject()
      {
        Type type = Type.GetType(this._ownerObjectName, false);
        if ((object) type == null || !typeof (IPropertyGridObjectAccessor).IsAssignableFrom(type))
          throw new ArgumentException("Type is not a property grid object accessor.", nameof (_ownerObjectName));
        return ((IPropertyGridObjectAccessor) Activator.CreateInstance(type)).GetSelectedObject();
      }

      internal void ResetPropertyValue()
      {
        // The default comes from the property's DefaultSettingValueAttribute and goes through the
        // same conversion and setter path as user input.
        this.SetPropertyValueFromString(((DefaultSettingValueAttribute) Attribute.GetCustomAttribute((MemberInfo) this._propertyInfo, typeof (DefaultSettingValueAttribute))).Value);
      }

      internal void SetPropertyValueFromString(string propertyValue)
      {
        object convertedObjValue;
        // Conversion failure becomes a LocalizedException whose message names the property by its
        // localized text.
        if (!this.TryConvertFromString(propertyValue, out convertedObjValue))
          throw new LocalizedException("Invalid property grid value", this.InvalidPropertyValueMessage());
        try
        {
          this._propertyInfo.SetValue(this._ownerObject, convertedObjValue, (object[]) null);
        }
        catch (TargetInvocationException ex)
        {
          // Reflection wraps setter exceptions in TargetInvocationException. This rethrows the
          // inner exception with its stack, so a LocalizedException raised by the setter reaches
          // SetPropertyValue unwrapped.
          ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
          // Never reached, since Throw always throws; it only closes the catch block.
          throw;
        }
      }

      /// <summary>
      /// Uses reflection by public property name on the runtime type, not the TypeDescriptor view
      /// used by the grid.
      /// </summary>
      internal PropertyInfo GetPropertyInfo() => this._ownerObject.GetType().GetProperty(this._propertyName);

      internal string InvalidPropertyValueMessage()
      {
        string name = this._ownerObject.LocalPropertyText(this._propertyName);
        return StringExtensions.FormatWith(PropertyGridText.Error_InvalidInput, new object[1]
        {
          (object) name
        });
      }

      internal bool CanConvertToString() => this._typeConverter.CanConvertTo(typeof (string));

      internal string ConvertToString(object convertedObjValue)
      {
        return this._typeConverter.ConvertToString(convertedObjValue);
      }

      internal bool TryConvertFromString(string value, out object convertedObjValue)
      {
        try
        {
          // Any converter exception counts as "cannot convert"; the output is then null and the
          // result false.
          convertedObjValue = this._typeConverter.ConvertFromString(value);
          return true;
        }
        catch
        {
          convertedObjValue = null;
          return false;
        }
      }
    }

    /// <summary>
    /// Serializable result for the client; when Error is true, Description holds the error text
    /// instead of help text.
    /// </summary>
    [DataContract]
    internal class PropertyDescription
    {
      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string Description { get; set; }

      [DataMember]
      public string PropertyType { get; set; }

      [DataMember]
      public bool Error { get; set; }
    }

    /// <summary>
    /// Base for nested grid controls. ParentGrid is only valid once the control sits somewhere
    /// below a PropertyGridControl.
    /// </summary>
    private abstract class GridControl : BaseControl
    {
      private PropertyGridControl parentgrid;

      public PropertyGridControl ParentGrid
      {
        get
        {
          if (this.parentgrid == null)
          {
            Control parent;
            // Walks up through intermediate containers (the cats div, categories, SubItems) until
            // it reaches the grid, then caches it.
            for (parent = this.Parent; !(parent is PropertyGridControl); parent = parent.Parent)
              ;
            this.parentgrid = (PropertyGridControl) parent;
          }
          return this.parentgrid;
        }
      }
    }

    private class PropertyGridFooter : PropertyGridControl.GridControl
    {
      protected override void OnLoad(EventArgs e)
      {
        base.OnLoad(e);
        // The fixed ID gives the footer's span a predictable ClientID, which is where help text is
        // placed.
        this.ID = "foot";
      }

      protected override void Render(HtmlTextWriter writer)
      {
        // The help footer is still rendered when ShowHelp is false, only hidden with an inline
        // style.
        writer.Write("<div class=\"PGF PGF_{2}\"{1}><span id=\"{0}\"></span></div>", (object) this.ClientID, this.ParentGrid.ShowHelp ? (object) string.Empty : (object) "style='display:none'", (object) this.ParentGrid.ClientID);
      }
    }

    private class PropertyGridCategory : PropertyGridControl.GridControl
    {
      private string catname;

      public string CategoryName
      {
        get => this.catname;
        set => this.catname = value;
      }

      protected override void Render(HtmlTextWriter writer)
      {
        // The wrapper div carries this category's ClientID, so its item rows can be found and
        // toggled as one block.
        writer.Write("\r\n<div class=\"PGC PGC_{2}\">\r\n<div class=\"PGC_TITLE\"><div class=\"PGC_OPEN PGC_OPEN_{2}\"></div>\r\n<div class=\"PGC_HEAD PGC_HEAD_{2}\"><span><a href='#cat{2}'>{0}</a></span></div></div>\r\n<div id=\"{1}\" class=\"PGC_WRAP\">", (object) this.CategoryName, (object) this.ClientID, (object) this.ParentGrid.ClientID);
        this.RenderChildren(writer);
        writer.Write("</div></div>");
      }

      protected override void OnLoad(EventArgs e)
      {
        base.OnLoad(e);
        // IDs are cat0, cat1 and so on, in the order the categories' Load runs after each rebuild.
        this.ID = "cat" + this.ParentGrid.catcounter++.ToString();
      }
    }

    private class PropertyGridSubItem : PropertyGridControl.PropertyGridItem
    {
      private PropertyGridControl.PropertyGridItem parentitem;

      public PropertyGridSubItem(
        object selectedobject,
        PropertyDescriptor pd,
        PropertyGridControl.PropertyGridItem parentitem)
        : base(selectedobject, pd)
      {
        this.parentitem = parentitem;
      }

      public PropertyDescriptor ParentDescriptor => this.parentitem.Descriptor;

      /// <summary>
      /// A sub-item's target object is the parent property's current value on the grid object, so
      /// its descriptor reads and writes that nested value.
      /// </summary>
      public override object SelectedObject => this.parentitem.Descriptor.GetValue(base.SelectedObject);

      public PropertyGridControl.PropertyGridItem ParentItem => this.parentitem;

      protected override bool IsSubItem => true;
    }

    private class SubItems : Control
    {
      protected override void Render(HtmlTextWriter writer)
      {
        // The hidden block takes the owning item's ClientID, which is set from subcounter only for
        // items that have sub-items.
        writer.Write("<div id=\"{0}\" style=\"display:none\">", (object) this.Parent.ClientID);
        this.RenderChildren(writer);
        writer.Write("</div>");
      }
    }

    private class PropertyGridItem : PropertyGridControl.GridControl
    {
      private object ownerobject;
      private PropertyDescriptor descriptor;
      internal string controlid;
      /// <summary>
      /// Sub-items of this row; filled by CreateGrid and also used to choose the CLOSED or NONE
      /// expander class.
      /// </summary>
      internal ArrayList subitems;

      public PropertyGridItem(object selectedObject, PropertyDescriptor propdesc)
      {
        this.ownerobject = selectedObject;
        this.descriptor = propdesc;
        this.subitems = new ArrayList();
      }

      protected bool HasSubItems => this.subitems.Count > 0;

      protected bool IsParentItem => !this.IsSubItem;

      protected virtual bool IsSubItem => false;

      protected override void OnLoad(EventArgs e)
      {
        base.OnLoad(e);
        // Only top-level items with sub-items get an ID (sub0, sub1 and so on); the others keep
        // automatic IDs.
        if (!this.IsParentItem || !this.HasSubItems)
          return;
        this.ID = "sub" + this.ParentGrid.subcounter++.ToString();
      }

      private void RenderEditor(HtmlTextWriter writer)
      {
        // Read-only applies per property or to the whole grid; password properties show only the
        // mask in this case.
        if (this.descriptor.IsReadOnly || this.ParentGrid.ReadOnly)
        {
          writer.Write("<span title=\"{1}\"><span id=\"{0}\" style=\"color:gray\">{1}</span></span>", (object) this.controlid, this.descriptor.Attributes.OfType<PasswordPropertyTextAttribute>().Any<PasswordPropertyTextAttribute>() ? (object) this.PasswordMask : (object) this.PropertyValue);
        }
        else
        {
          TypeConverter converter = this.descriptor.Converter;
          // Standard values render as a link showing the current text plus a hidden select. The
          // option is marked selected when its converted text equals the current value text.
          if (converter.GetStandardValuesSupported())
          {
            string propertyValue = this.PropertyValue;
            writer.Write("<a href=\"#\" title=\"{2}\"><span id=\"{0}\">{1}</span></a>", (object) this.controlid, (object) propertyValue, (object) PropertyGridText.Title_ClickToEdit);
            writer.Write("<select style=\"display:none\">", (object) this.ParentGrid.ClientID);
            foreach (object standardValue in converter.GetStandardValues())
            {
              string standardValueText = converter.ConvertToString(standardValue);
              if (standardValueText == propertyValue)
                writer.Write("<option selected=\"selected\">{0}</option>", (object) standardValueText);
              else
                writer.Write("<option>{0}</option>", (object) standardValueText);
            }
            writer.Write("</select>");
          }
          else if (converter.CanConvertFrom(typeof (string)))
          {
            // Password properties show the fixed mask in a password input and never the real
            // value.
            if (this.descriptor.Attributes.OfType<PasswordPropertyTextAttribute>().Any<PasswordPropertyTextAttribute>())
            {
              writer.Write("<a href=\"#\" title=\"{2}\"><input id=\"{0}\" value=\"{1}\" class=\"view\" type=\"password\" /></a>", (object) this.controlid, (object) this.PasswordMask, (object) PropertyGridText.Title_ClickToEdit);
              writer.Write("<input style=\"display:none\" type=\"password\" />", (object) this.ParentGrid.ClientID);
            }
            else
            {
              // Plain text values are HTML-encoded before being written; the hidden text input is
              // the editor swapped in on click.
              writer.Write("<a href=\"#\" title=\"{2}\"><span id=\"{0}\">{1}</span></a>", (object) this.controlid, (object) HttpUtility.HtmlEncode(this.PropertyValue), (object) PropertyGridText.Title_ClickToEdit);
              writer.Write("<input style=\"display:none\" type=\"text\" />", (object) this.ParentGrid.ClientID);
            }
          }
          else
            writer.Write("<span title=\"{1}\"><span id=\"{0}\" style=\"color:gray\">{1}</span></span>", (object) this.controlid, (object) this.PropertyValue);
        }
      }

      protected override void Render(HtmlTextWriter writer)
      {
        // The expander class is CLOSED when the item has sub-items and NONE otherwise. The name
        // class gains _SUB for sub-items, and every class is also suffixed with the grid's
        // ClientID.
        writer.Write("\r\n<div class=\"PGI PGI_" + this.ParentGrid.ClientID + "\">\r\n<div class=\"PGI_" + (!this.HasSubItems ? (object) "NONE" : (object) "CLOSED") + " PGI_" + (!this.HasSubItems ? (object) "NONE" : (object) "CLOSED") + "_" + this.ParentGrid.ClientID + "\"></div>\r\n<div class=\"PGI_NAME" + (this.IsSubItem ? (object) "_SUB" : (object) string.Empty) + " PGI_NAME" + (this.IsSubItem ? (object) "_SUB" : (object) string.Empty) + "_" + this.ParentGrid.ClientID + "\" title=\"" + PropertyGridText.Title_ClickForHelp + "\"><span>" + this.DisplayName + "</span></div><div class=\"PGI_VALUE PGI_VALUE_" + this.ParentGrid.ClientID + "\">");
        this.RenderEditor(writer);
        writer.Write("</div></div>");
        // Only top-level items render their children, which is where the SubItems container lives.
        if (!this.IsParentItem)
          return;
        this.RenderChildren(writer);
      }

      public string Name => this.descriptor.Name;

      public string DisplayName => this.ownerobject.LocalPropertyText(this.Name);

      public PropertyDescriptor Descriptor => this.descriptor;

      // A password property is shown as a fixed mask when it is set, so its value never reaches the page.
      private string PasswordMask => StringExtensions.IsNullOrEmpty(this.PropertyValue) ? string.Empty : "********";

      public string PropertyValue
      {
        get
        {
          // Reads through the descriptor's converter when it can produce a string, otherwise
          // through the value's ToString.
          return this.descriptor.Converter.CanConvertTo(typeof (string)) ? this.descriptor.Converter.ConvertToString(this.descriptor.GetValue(this.SelectedObject)) : this.descriptor.GetValue(this.SelectedObject).ToString();
        }
        set
        {
          object selectedObject = this.SelectedObject;
          // ConvertFromString throws on bad input; nothing here catches it.
          object convertedValue = this.descriptor.Converter.ConvertFromString(value);
          this.descriptor.SetValue(selectedObject, convertedValue);
          // A change to a sub-property is written back through the parent's descriptor. When the
          // parent property is a value type, GetValue returned a boxed copy, and without this
          // write-back the change would be lost.
          if (this.IsSubItem)
          {
            PropertyGridControl.PropertyGridItem parentItem = ((PropertyGridControl.PropertyGridSubItem) this).ParentItem;
            parentItem.Descriptor.SetValue(parentItem.SelectedObject, selectedObject);
          }
          else
            this.ParentGrid.CreateGrid();
        }
      }

      /// <summary>
      /// Top-level items always read from the grid, which fetches the object through a new accessor
      /// instance each time.
      /// </summary>
      public virtual object SelectedObject => this.ParentGrid.SelectedObject;
    }
  }
}
