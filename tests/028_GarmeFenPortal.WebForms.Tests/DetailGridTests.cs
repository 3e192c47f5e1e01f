using System.Collections.Generic;
using System.Web.UI;
using DevExpress.Web.ASPxGridView;
using Xunit;

public class DetailGridTests
{
    [Fact]
    public void ADetailGridInARowTemplateReadsItsMasterRowsFields()
    {
        var read = new List<object>();
        var master = new ASPxGridView { DataSource = new[] { new { FullName = "Ann" }, new { FullName = "Bob" } } };
        master.Columns.Add(new GridViewDataColumn
        {
            DataItemTemplate = new CompiledTemplateBuilder(container =>
            {
                var detail = new ASPxGridView();
                detail.BeforePerformDataSelect += (sender, e) => read.Add(((ASPxGridView)sender).GetMasterRowFieldValues("FullName"));
                container.Controls.Add(detail);
            })
        });

        master.DataBind();

        Assert.Equal(new object[] { "Ann", "Bob" }, read);
    }
}
