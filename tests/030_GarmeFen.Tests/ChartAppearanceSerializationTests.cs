/*
 * Round-trips a chart appearance through the persistence JSON options. It checks plain settings, a
 * nested axis group with an additional axis, map settings, and the values read back for properties
 * that were never set.
 */
using System;
using System.Text.Json;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.CellSets.SerializationModel;
using Xunit;

public class ChartAppearanceSerializationTests
{
    [Fact]
    public void ChartAppearanceSavedAndReadBackInResourceJson()
    {
        var axisId = new AxisId(Guid.NewGuid());
        var saved = new ChartAppearance
        {
            ChartType = ChartType.Line,
            Title = "Sales",
            SingleColor = new ThemeColor("#112233"),
            LineStyle = LineStyle.Dash,
            SmallMultiples = SmallMultiples.Rows,
            SmallMultiplesFixedCount = 3,
            YAxis = new AxisGroup { MajorGrid = true, Maximum = 100, AdditionalAxes = [new AdditionalAxis { Id = axisId, Logarithmic = true }] },
            Map = new MapAppearance { Theme = MapTheme.Dark, ZoomLevel = 4 },
        };

        var json = JsonSerializer.Serialize(saved, JsonSerializationOptions.ForPersistence);
        var read = JsonSerializer.Deserialize<ChartAppearance>(json, JsonSerializationOptions.ForPersistence);

        Assert.Equal(ChartType.Line, read.ChartType);
        Assert.Equal("Sales", read.Title);
        // ThemeColor is compared through its explicit string conversion.
        Assert.Equal("#112233", (string)read.SingleColor);
        Assert.Equal(LineStyle.Dash, read.LineStyle);
        Assert.Equal(3, read.SmallMultiplesFixedCount);
        Assert.True(read.YAxis.MajorGrid);
        Assert.Equal(100, read.YAxis.Maximum);
        // The additional axis keeps its id through the round trip.
        Assert.Equal(axisId, read.YAxis.AdditionalAxes[0].Id);
        Assert.True(read.YAxis.AdditionalAxes[0].Logarithmic);
        Assert.Equal(MapTheme.Dark, read.Map.Theme);
        // Latitude was never set and reads back as null rather than a number.
        Assert.Null(read.Map.Latitude);
        // SelectedData was never set, yet it reads back non-null with an empty Cells collection.
        Assert.Empty(read.SelectedData.Cells);
    }
}
