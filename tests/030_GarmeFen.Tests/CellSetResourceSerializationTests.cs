/*
 * Round-trips an analysis's cell set settings. RoundTrip copies the domain analysis into the
 * serialization-model Analysis, then serializes and deserializes it with the persistence JSON
 * options. It then applies the result to a fresh domain analysis in two steps: OLAP resource
 * properties first, then cell set properties. The axes test goes through AnalysisConverter
 * instead. It swaps the static resource services for mocks and restores them afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Resources.CellSets.SerializationModel;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Moq;
using Xunit;
using DomainAnalysis = GarmeFen.Resources.CellSets.Analysis;

// An analysis's cell set settings written to the stored record, through the resource JSON settings, and read
// back into a new analysis (CellSetResourceConversion both ways). No cube is reached: members read back are
// the stored unique names.
public class CellSetResourceSerializationTests
{
    /// <summary>
    /// Built with no insecure server connection info providers.
    /// </summary>
    private static readonly CubeConnectionConverter Converter =
        new CubeConnectionConverter(new IInsecureServerConnectionInfoProvider[0]);

    /// <summary>
    /// xUnit constructs the class per test, so the type info manager is installed before each test.
    /// </summary>
    public CellSetResourceSerializationTests() => GarmeFen.Resources.Tests.ResourceTypeInfoManagerTests.Install();

    private static DomainAnalysis NewAnalysis()
    {
        var analysis = new DomainAnalysis();
        // The columns axis holds the Sales measure and the rows axis holds the 2024 member; the
        // tests read both back.
        analysis.AnalysisQuery.Axes.Add(new Axis(AxisEnum.Columns, new Member("[Measures].[Sales]", "[Measures]").ToSet()));
        analysis.AnalysisQuery.Axes.Add(new Axis(AxisEnum.Rows, new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet()));
        return analysis;
    }

    private static DomainAnalysis RoundTrip(DomainAnalysis analysis)
    {
        var saved = new Analysis().WithCellSetSerializationProperties(analysis);
        var json = JsonSerializer.Serialize(saved, JsonSerializationOptions.ForPersistence);
        var read = JsonSerializer.Deserialize<Analysis>(json, JsonSerializationOptions.ForPersistence);
        var loaded = new DomainAnalysis();
        loaded.ApplyDomainOlapResourceProperties(read, Converter);
        // The returned analysis, not loaded itself, is what the tests inspect.
        return loaded.WithCellSetDomainProperties(read, Converter);
    }

    [Fact]
    public void AnalysisSettingsSavedAndReadBack()
    {
        var year = new PelvazoMember("[Date].[Year].&[2024]", "[Date].[Year]");
        var analysis = NewAnalysis();
        analysis.Name = new LocalizableString("Sales by year");
        analysis.DisplayChart = true;
        analysis.ChartAppearance.ChartType = ChartType.ColumnWaterfall;
        analysis.ChartAppearance.IncreaseColor = "#00ff00";
        // OrderBy holds one list per axis: empty for the first, and a single tuple entry with the
        // flag false for the second.
        analysis.OrderBy = new List<List<SerializableKeyValuePair<PelvazoTuple, bool>>> { new(), new() { new(new PelvazoTuple(year), false) } };
        analysis.MemberRenames[year] = new LocalizableString("This year");

        var loaded = RoundTrip(analysis);

        Assert.Equal("Sales by year", loaded.Name.DefaultCultureValue);
        Assert.True(loaded.DisplayChart);
        Assert.Equal(ChartType.ColumnWaterfall, loaded.ChartAppearance.ChartType);
        Assert.Equal("#00ff00", loaded.ChartAppearance.IncreaseColor);
        Assert.Empty(loaded.OrderBy[0]);
        var sort = Assert.Single(loaded.OrderBy[1]);
        // The tuple comes back holding only the stored unique name.
        Assert.Equal("[Date].[Year].&[2024]", sort.Key.Members.Single().UniqueName);
        Assert.False(sort.Value);
        Assert.Equal("This year", loaded.MemberRenames.Single().Value.DefaultCultureValue);
    }

    [Fact]
    public void AxesAndSlicerSavedByTheAnalysisConverterAndReadBack()
    {
        // The built-in custom set template, whose set field is of this version's SetList kind, served from memory.
        var customSet = new ExpressionTemplate { Id = SystemResources.CustomSet, Type = TemplateType.Set, Name = new LocalizableString("Custom set") };
        customSet.TemplateFields["@Set"] = new ExpressionTemplateField { FieldType = FieldType.SetList };
        // Saved so that finally can put back the process-wide services that other tests share.
        var (insecure, system) = (InsecureResourceService.Static, SystemResourceService.Static);
        // Both services return the in-memory template for its id; the system one also answers
        // properties, giving the name and resource type.
        InsecureResourceService.Static = Mock.Of<IInsecureResourceService>(s => s.GetResourceForRead(customSet.Id) == customSet);
        SystemResourceService.Static = Mock.Of<ISystemResourceService>(s => s.GetSystemResourceForRead(customSet.Id) == customSet
            && s.GetSystemResourceProperties(customSet.Id) == new ResourceProperties { Name = customSet.Name, ResourceType = nameof(ExpressionTemplate) });
        try
        {
            var analysis = NewAnalysis();
            // The slicer's set query is keyed by the analysis's connection key.
            analysis.Slicers.GetAvailableSetQuery(analysis.Connection.Key()).Layers.Sets.Add(new Member("[Region].[Region].&[North]", "[Region].[Region]").ToSet());
            var function = SystemTemplate.CustomSet(new SetList(new Member("[Product].[Product].&[Tea]", "[Product].[Product]").ToSet()));
            analysis.AnalysisQuery.RowsAxis.Sets.Sets.Add(function);

            var json = JsonSerializer.Serialize(AnalysisConverter.ToSerializedAnalysis(analysis), JsonSerializationOptions.ForPersistence);
            var loaded = (DomainAnalysis)new AnalysisConverter(Converter).ToDomain(JsonSerializer.Deserialize<Analysis>(json, JsonSerializationOptions.ForPersistence));

            // Expects exactly one set whose member value is a Member, and throws on any other
            // shape.
            static string Single(SetList sets) => ((Member)((SetComponentContainerSet)sets.Sets.Single()).Member.Value).UniqueName;
            Assert.Equal("[Measures].[Sales]", Single(loaded.AnalysisQuery.ColumnsAxis.Sets));
            // Row order is kept: the original member at index 0 and the template instance at index
            // 1.
            Assert.Equal("[Date].[Year].&[2024]", Single(new SetList(loaded.AnalysisQuery.RowsAxis.Sets.Sets[0])));
            Assert.Equal("[Region].[Region].&[North]", Single(loaded.Slicers.AvailableSetQueries.Values.Single().Layers));
            var loadedFunction = Assert.IsType<SetTemplateInstance>(loaded.AnalysisQuery.RowsAxis.Sets.Sets[1]);
            Assert.Equal(SystemResources.CustomSet, loadedFunction.TemplateResource.Id);
            // The instance's "@Set" field comes back as a SetList holding the Tea member.
            Assert.Equal("[Product].[Product].&[Tea]", Single((SetList)loadedFunction.GetInstanceValue("@Set")));
        }
        finally
        {
            (InsecureResourceService.Static, SystemResourceService.Static) = (insecure, system);
        }
    }

    [Fact]
    public void WaterfallColoursOfAnotherChartTypeAreNotKept()
    {
        var analysis = NewAnalysis();
        analysis.ChartAppearance.ChartType = ChartType.Line;
        analysis.ChartAppearance.IncreaseColor = "#00ff00";

        var loaded = RoundTrip(analysis);

        // Line is not a waterfall type, so the increase colour is not stored and reads back as the
        // default.
        Assert.Equal(ChartAppearanceSettings.DefaultIncreaseColor, loaded.ChartAppearance.IncreaseColor);
    }
}
