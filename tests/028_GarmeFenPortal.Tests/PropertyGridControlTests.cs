/*
 * Renders the property grid straight into a string, with no page around it, and checks that a
 * property marked PasswordPropertyText comes out as a password input.
 */
using System.ComponentModel;
using System.IO;
using System.Web.UI;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.PropertyGrid;
using Pelvazo.Attributes;
using Xunit;

// The settings property grid renders each browsable property of the object its accessor returns.
public class PropertyGridControlTests
{
    [LocalizableClass(typeof(PropertyGridText))]
    public class SettingsWithPassword
    {
        [PasswordPropertyText(true)]
        public string SmtpPassword { get; set; } = "s3cret-Value";
    }

    public class SettingsWithPasswordAccessor : IPropertyGridObjectAccessor
    {
        public object GetSelectedObject() => new SettingsWithPassword();
    }

    [Fact]
    public void APasswordPropertyIsRenderedMaskedAndNotWithItsValue()
    {
        var grid = new PropertyGridControl { ID = "grid", SelectedObjectAccessor = typeof(SettingsWithPasswordAccessor) };
        var page = new StringWriter();

        grid.RenderControl(new HtmlTextWriter(page));

        Assert.Contains("type=\"password\"", page.ToString());
        // The initializer is the only source of this string, so finding it anywhere in the output
        // would mean the value was written into the markup.
        Assert.DoesNotContain("s3cret-Value", page.ToString());
    }
}
