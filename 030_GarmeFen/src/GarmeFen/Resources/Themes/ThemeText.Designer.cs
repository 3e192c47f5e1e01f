namespace GarmeFen.Resources.Themes;


[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public class ThemeText
{

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ThemeText()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if ((resourceMan == null))
            {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Resources.Themes.ThemeText", typeof(ThemeText).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    public static string _AlternateRow
    {
        get
        {
            return ResourceManager.GetString("_AlternateRow", resourceCulture);
        }
    }

    public static string _AltItem
    {
        get
        {
            return ResourceManager.GetString("_AltItem", resourceCulture);
        }
    }

    public static string _Branding
    {
        get
        {
            return ResourceManager.GetString("_Branding", resourceCulture);
        }
    }

    public static string _Cell
    {
        get
        {
            return ResourceManager.GetString("_Cell", resourceCulture);
        }
    }

    public static string _Chart
    {
        get
        {
            return ResourceManager.GetString("_Chart", resourceCulture);
        }
    }

    public static string _Column
    {
        get
        {
            return ResourceManager.GetString("_Column", resourceCulture);
        }
    }

    public static string _Dashboards
    {
        get
        {
            return ResourceManager.GetString("_Dashboards", resourceCulture);
        }
    }

    public static string _DrillThrough
    {
        get
        {
            return ResourceManager.GetString("_DrillThrough", resourceCulture);
        }
    }

    public static string _Formatting
    {
        get
        {
            return ResourceManager.GetString("_Formatting", resourceCulture);
        }
    }

    public static string _Grids
    {
        get
        {
            return ResourceManager.GetString("_Grids", resourceCulture);
        }
    }

    public static string _Group
    {
        get
        {
            return ResourceManager.GetString("_Group", resourceCulture);
        }
    }

    public static string _Header
    {
        get
        {
            return ResourceManager.GetString("_Header", resourceCulture);
        }
    }

    public static string _Heading1
    {
        get
        {
            return ResourceManager.GetString("_Heading1", resourceCulture);
        }
    }

    public static string _Heading2
    {
        get
        {
            return ResourceManager.GetString("_Heading2", resourceCulture);
        }
    }

    public static string _Heading3
    {
        get
        {
            return ResourceManager.GetString("_Heading3", resourceCulture);
        }
    }

    public static string _HeadingText
    {
        get
        {
            return ResourceManager.GetString("_HeadingText", resourceCulture);
        }
    }

    public static string _Item
    {
        get
        {
            return ResourceManager.GetString("_Item", resourceCulture);
        }
    }

    public static string _Items
    {
        get
        {
            return ResourceManager.GetString("_Items", resourceCulture);
        }
    }

    public static string _Link
    {
        get
        {
            return ResourceManager.GetString("_Link", resourceCulture);
        }
    }

    public static string _NormalText
    {
        get
        {
            return ResourceManager.GetString("_NormalText", resourceCulture);
        }
    }

    public static string _Parent
    {
        get
        {
            return ResourceManager.GetString("_Parent", resourceCulture);
        }
    }

    public static string _ParentColumn
    {
        get
        {
            return ResourceManager.GetString("_ParentColumn", resourceCulture);
        }
    }

    public static string _ParentRow
    {
        get
        {
            return ResourceManager.GetString("_ParentRow", resourceCulture);
        }
    }

    public static string _PivotTable
    {
        get
        {
            return ResourceManager.GetString("_PivotTable", resourceCulture);
        }
    }

    public static string _Row
    {
        get
        {
            return ResourceManager.GetString("_Row", resourceCulture);
        }
    }

    public static string _Subtitle
    {
        get
        {
            return ResourceManager.GetString("_Subtitle", resourceCulture);
        }
    }

    public static string _Summary
    {
        get
        {
            return ResourceManager.GetString("_Summary", resourceCulture);
        }
    }

    public static string _TextDecoration
    {
        get
        {
            return ResourceManager.GetString("_TextDecoration", resourceCulture);
        }
    }

    public static string _Title
    {
        get
        {
            return ResourceManager.GetString("_Title", resourceCulture);
        }
    }

    public static string AlternateRow_BackgroundColor
    {
        get
        {
            return ResourceManager.GetString("AlternateRow_BackgroundColor", resourceCulture);
        }
    }

    public static string Base_BackgroundColor
    {
        get
        {
            return ResourceManager.GetString("Base_BackgroundColor", resourceCulture);
        }
    }

    public static string Base_FontColor
    {
        get
        {
            return ResourceManager.GetString("Base_FontColor", resourceCulture);
        }
    }

    public static string Base_FontFace
    {
        get
        {
            return ResourceManager.GetString("Base_FontFace", resourceCulture);
        }
    }

    public static string Base_FontSize
    {
        get
        {
            return ResourceManager.GetString("Base_FontSize", resourceCulture);
        }
    }

    public static string Base_FontStyle
    {
        get
        {
            return ResourceManager.GetString("Base_FontStyle", resourceCulture);
        }
    }

    public static string Base_FontWeight
    {
        get
        {
            return ResourceManager.GetString("Base_FontWeight", resourceCulture);
        }
    }

    public static string Base_Margin
    {
        get
        {
            return ResourceManager.GetString("Base_Margin", resourceCulture);
        }
    }

    public static string Base_TextAlign
    {
        get
        {
            return ResourceManager.GetString("Base_TextAlign", resourceCulture);
        }
    }

    public static string Base_TextDecoration
    {
        get
        {
            return ResourceManager.GetString("Base_TextDecoration", resourceCulture);
        }
    }

    public static string Base_VerticalAlign
    {
        get
        {
            return ResourceManager.GetString("Base_VerticalAlign", resourceCulture);
        }
    }

    public static string BaseComponent_Accent1
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Accent1", resourceCulture);
        }
    }

    public static string BaseComponent_Accent2
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Accent2", resourceCulture);
        }
    }

    public static string BaseComponent_Accent3
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Accent3", resourceCulture);
        }
    }

    public static string BaseComponent_Accent4
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Accent4", resourceCulture);
        }
    }

    public static string BaseComponent_Accent5
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Accent5", resourceCulture);
        }
    }

    public static string BaseComponent_Accent6
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Accent6", resourceCulture);
        }
    }

    public static string BaseComponent_BadColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_BadColor", resourceCulture);
        }
    }

    public static string BaseComponent_Black
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_Black", resourceCulture);
        }
    }

    public static string BaseComponent_DarkBackground
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_DarkBackground", resourceCulture);
        }
    }

    public static string BaseComponent_DarkText
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_DarkText", resourceCulture);
        }
    }

    public static string BaseComponent_GoodColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_GoodColor", resourceCulture);
        }
    }

    public static string BaseComponent_HeadingFontFace
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_HeadingFontFace", resourceCulture);
        }
    }

    public static string BaseComponent_HighlightColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_HighlightColor", resourceCulture);
        }
    }

    public static string BaseComponent_LabelText
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_LabelText", resourceCulture);
        }
    }

    public static string BaseComponent_LightBackground
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_LightBackground", resourceCulture);
        }
    }

    public static string BaseComponent_LightText
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_LightText", resourceCulture);
        }
    }

    public static string BaseComponent_MediumBackground
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_MediumBackground", resourceCulture);
        }
    }

    public static string BaseComponent_NormalFontFace
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_NormalFontFace", resourceCulture);
        }
    }

    public static string BaseComponent_PageBackground
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_PageBackground", resourceCulture);
        }
    }

    public static string BaseComponent_PrimaryColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_PrimaryColor", resourceCulture);
        }
    }

    public static string BaseComponent_SelectionColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_SelectionColor", resourceCulture);
        }
    }

    public static string BaseComponent_SelectionFontColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_SelectionFontColor", resourceCulture);
        }
    }

    public static string BaseComponent_TextHighlightColor
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_TextHighlightColor", resourceCulture);
        }
    }

    public static string BaseComponent_White
    {
        get
        {
            return ResourceManager.GetString("BaseComponent_White", resourceCulture);
        }
    }

    public static string BorderStyle_Dashed
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_Dashed", resourceCulture);
        }
    }

    public static string BorderStyle_Dotted
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_Dotted", resourceCulture);
        }
    }

    public static string BorderStyle_Double
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_Double", resourceCulture);
        }
    }

    public static string BorderStyle_Groove
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_Groove", resourceCulture);
        }
    }

    public static string BorderStyle_None
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_None", resourceCulture);
        }
    }

    public static string BorderStyle_Ridge
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_Ridge", resourceCulture);
        }
    }

    public static string BorderStyle_Solid
    {
        get
        {
            return ResourceManager.GetString("BorderStyle_Solid", resourceCulture);
        }
    }

    public static string CommonComponents_Grids
    {
        get
        {
            return ResourceManager.GetString("CommonComponents_Grids", resourceCulture);
        }
    }

    public static string Darker
    {
        get
        {
            return ResourceManager.GetString("Darker", resourceCulture);
        }
    }

    public static string Formatting_EmptyCellDefaultValue
    {
        get
        {
            return ResourceManager.GetString("Formatting_EmptyCellDefaultValue", resourceCulture);
        }
    }

    public static string Formatting_MemberLevelGradient
    {
        get
        {
            return ResourceManager.GetString("Formatting_MemberLevelGradient", resourceCulture);
        }
    }

    public static string Formatting_TableBorderColor
    {
        get
        {
            return ResourceManager.GetString("Formatting_TableBorderColor", resourceCulture);
        }
    }

    public static string Formatting_TableBorderStyle
    {
        get
        {
            return ResourceManager.GetString("Formatting_TableBorderStyle", resourceCulture);
        }
    }

    public static string Formatting_TableBorderWidth
    {
        get
        {
            return ResourceManager.GetString("Formatting_TableBorderWidth", resourceCulture);
        }
    }

    public static string Group_BackgroundColor
    {
        get
        {
            return ResourceManager.GetString("Group_BackgroundColor", resourceCulture);
        }
    }

    public static string Group_FontColor
    {
        get
        {
            return ResourceManager.GetString("Group_FontColor", resourceCulture);
        }
    }

    public static string Group_FontFace
    {
        get
        {
            return ResourceManager.GetString("Group_FontFace", resourceCulture);
        }
    }

    public static string Group_FontSize
    {
        get
        {
            return ResourceManager.GetString("Group_FontSize", resourceCulture);
        }
    }

    public static string Group_FontStyle
    {
        get
        {
            return ResourceManager.GetString("Group_FontStyle", resourceCulture);
        }
    }

    public static string Group_FontWeight
    {
        get
        {
            return ResourceManager.GetString("Group_FontWeight", resourceCulture);
        }
    }

    public static string Group_Margin
    {
        get
        {
            return ResourceManager.GetString("Group_Margin", resourceCulture);
        }
    }

    public static string Group_TextDecoration
    {
        get
        {
            return ResourceManager.GetString("Group_TextDecoration", resourceCulture);
        }
    }

    public static string Item_BackgroundColor
    {
        get
        {
            return ResourceManager.GetString("Item_BackgroundColor", resourceCulture);
        }
    }

    public static string Item_FontColor
    {
        get
        {
            return ResourceManager.GetString("Item_FontColor", resourceCulture);
        }
    }

    public static string Item_FontFace
    {
        get
        {
            return ResourceManager.GetString("Item_FontFace", resourceCulture);
        }
    }

    public static string Item_FontSize
    {
        get
        {
            return ResourceManager.GetString("Item_FontSize", resourceCulture);
        }
    }

    public static string Item_FontStyle
    {
        get
        {
            return ResourceManager.GetString("Item_FontStyle", resourceCulture);
        }
    }

    public static string Item_FontWeight
    {
        get
        {
            return ResourceManager.GetString("Item_FontWeight", resourceCulture);
        }
    }

    public static string Item_Margin
    {
        get
        {
            return ResourceManager.GetString("Item_Margin", resourceCulture);
        }
    }

    public static string Item_SelectedBackgroundColor
    {
        get
        {
            return ResourceManager.GetString("Item_SelectedBackgroundColor", resourceCulture);
        }
    }

    public static string Item_SelectedFontColor
    {
        get
        {
            return ResourceManager.GetString("Item_SelectedFontColor", resourceCulture);
        }
    }

    public static string Item_SelectedFontWeight
    {
        get
        {
            return ResourceManager.GetString("Item_SelectedFontWeight", resourceCulture);
        }
    }

    public static string Item_TextAlign
    {
        get
        {
            return ResourceManager.GetString("Item_TextAlign", resourceCulture);
        }
    }

    public static string Item_TextDecoration
    {
        get
        {
            return ResourceManager.GetString("Item_TextDecoration", resourceCulture);
        }
    }

    public static string Label_Palette
    {
        get
        {
            return ResourceManager.GetString("Label_Palette", resourceCulture);
        }
    }

    public static string Lighter
    {
        get
        {
            return ResourceManager.GetString("Lighter", resourceCulture);
        }
    }

    public static string PivotTable_Header
    {
        get
        {
            return ResourceManager.GetString("PivotTable_Header", resourceCulture);
        }
    }

    public static string PivotTable_Items
    {
        get
        {
            return ResourceManager.GetString("PivotTable_Items", resourceCulture);
        }
    }

    public static string Portal_PivotTable
    {
        get
        {
            return ResourceManager.GetString("Portal_PivotTable", resourceCulture);
        }
    }

    public static string TextDecoration_LineThrough
    {
        get
        {
            return ResourceManager.GetString("TextDecoration_LineThrough", resourceCulture);
        }
    }

    public static string TextDecoration_None
    {
        get
        {
            return ResourceManager.GetString("TextDecoration_None", resourceCulture);
        }
    }

    public static string TextDecoration_Overline
    {
        get
        {
            return ResourceManager.GetString("TextDecoration_Overline", resourceCulture);
        }
    }

    public static string TextDecoration_Underline
    {
        get
        {
            return ResourceManager.GetString("TextDecoration_Underline", resourceCulture);
        }
    }

    public static string Themes_ThemeComponents
    {
        get
        {
            return ResourceManager.GetString("Themes_ThemeComponents", resourceCulture);
        }
    }

    public static string ThemeTypeName
    {
        get
        {
            return ResourceManager.GetString("ThemeTypeName", resourceCulture);
        }
    }
}
