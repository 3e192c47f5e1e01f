/*
 * Reads Analysis Services cube metadata over ADOMD.NET (cubes, dimensions, hierarchies, levels,
 * measures, named sets, member properties and actions) and runs MDX that it builds as strings.
 * Metadata reads go through RunAdomdSafe, which hands a live AdomdConnection to a lambda that
 * copies what it reads into a captured local, which is returned afterwards. Many lookups have two
 * paths chosen by CoreSwitch.OptimizedCubeDefLoading: walking the CubeDef object model, or
 * querying schema rowsets with restriction lists. With the switch off, hidden objects are found by
 * comparing a pass over the normal connection with a pass over a connection that exposes hidden
 * objects. Ad hoc MDX goes through ExecuteTest, which wraps bcs in a telemetry scope, while the
 * Execute overloads also time the query for long-running logging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AnalysisServices.AdomdClient;
using Newtonsoft.Json;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Telemetry;
using GarmeFen.Resources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Adomd;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using CubeType = Microsoft.AnalysisServices.AdomdClient.CubeType;
using Property = Microsoft.AnalysisServices.AdomdClient.Property;
using Tuple = Microsoft.AnalysisServices.AdomdClient.Tuple;
using Pelvazo.Text;

namespace Pelvazo.Olap.Adomd
{
    /// <summary>
    /// Keeps no metadata between calls. Every property read or method call goes back to the server
    /// through RunAdomdSafe or the query runner, so reading a property such as CubeDefName twice
    /// costs two round trips.
    /// </summary>
    public class AdomdDataManager : IAdomdDataManager
    {
        /// <summary>
        /// Bit values read from a level's CUSTOM_ROLLUP_SETTINGS. They are powers of two, so
        /// several can be set at once. Only the first three count as a custom rollup in
        /// GetLevelInfoFromCubeDef and GetLevelInfoFromSchemaRowset.
        /// </summary>
        private enum CustomRollupSettings
        {
            None = 0,
            CustomRollupExpression = 1,
            CustomRollupColumn = 2,
            SkippedLevels = 4,
            CustomMemberProperties = 8,
            UnaryOperator = 16,
        }

        /// <summary>
        /// Either is 3, both bits together. Passed as an int to the *_VISIBILITY restrictions, it
        /// makes a schema rowset return visible and hidden rows alike.
        /// </summary>
        [Flags]
        private enum Visibility
        {
            Visible = 1,
            NotVisible = 2,
            Either = Visible | NotVisible
        }

        /// <summary>
        /// The numeric value is sent as the COORDINATE_TYPE restriction of MDSCHEMA_ACTIONS, so the
        /// numbers matter, not the names.
        /// </summary>
        private enum RestrictionCoordinateType
        {
            None = 0,
            Member = 4,
            Cell = 6
        }

        /// <summary>
        /// Only ever used through ToString() as the rowset name passed to GetSchemaDataSet, so each
        /// member name must spell the rowset exactly. The numeric values play no part.
        /// </summary>
        private enum SchemaRowset
        {
            DISCOVER_INSTANCES = 0,
            DISCOVER_KEYWORDS = 1,
            MDSCHEMA_ACTIONS = 2,
            MDSCHEMA_CUBES = 3,
            MDSCHEMA_DIMENSIONS = 4,
            MDSCHEMA_FUNCTIONS = 5,
            MDSCHEMA_HIERARCHIES = 6,
            MDSCHEMA_INPUT_DATASOURCES = 7,
            MDSCHEMA_KPIS = 8,
            MDSCHEMA_LEVELS = 9,
            MDSCHEMA_MEASUREGROUP_DIMENSIONS = 10,
            MDSCHEMA_MEASUREGROUPS = 11,
            MDSCHEMA_MEASURES = 12,
            MDSCHEMA_MEMBERS = 13,
            MDSCHEMA_PROPERTIES = 14,
            MDSCHEMA_SETS = 15
        }

        /// <summary>
        /// Connection settings returned by ConnectionInfo. Also the source of the hidden-objects
        /// variant built by ConnectionInfoWithHiddenMembers.
        /// </summary>
        private ICubeConnectionInfo bcr;
        /// <summary>
        /// Runs the MDX for ExecuteTest, EnsureCanQueryCube and the IMdx and KPI GetResult calls.
        /// </summary>
        private IAdomdQueryRunner bcs;
        /// <summary>
        /// Handed only to SafeAdomdCommandRunner on every RunAdomdSafe call.
        /// </summary>
        private ICanQueryCache bct;
        /// <summary>
        /// Opens the dependency-tracking scopes around ExecuteTest and both Execute overloads.
        /// </summary>
        private IApplicationInsightsTelemetryClient bcu;
        /// <summary>
        /// Receives elapsed query times in GetTimedCellSetResult when the caller supplies query
        /// details.
        /// </summary>
        private ILongRunningQueryLoggingService bcv;

        public const string PelvazoGuid = "{10277ADC}";

        /// <summary>
        /// Returned as is by GetDefaultMeasure for tabular storage, with no query to the server.
        /// </summary>
        private const string DefaultTabularMeasure = "[Measures].[__Default measure]";

        /// <summary>
        /// Matches whole property names made of KEY or TRAN followed by one or more digits. "KEY0"
        /// and "TRAN12" match; "KEY" and "MYKEY0" do not. Matching names are dropped from member
        /// property lists.
        /// </summary>
        private static readonly Regex DatabaseKeyProperty = new Regex(@"^(KEY|TRAN)\d+$", RegexOptions.Compiled);

        /// <summary>
        /// Property names skipped by GetMemberProperties and GetMemberPropertyValues. Comparison is
        /// by exact, case-sensitive string equality through Contains.
        /// </summary>
        private readonly IEnumerable<string> _ignoredProperties;

        public AdomdDataManager(
            ICubeConnectionInfo connectionInfo,
            IAdomdQueryRunner queryRunner,
            ICanQueryCache canQueryCache,
            IApplicationInsightsTelemetryClient telemetryClient,
            ILongRunningQueryLoggingService longRunningCubeQueryService)
        {
            bcr = connectionInfo;
            bcs = queryRunner;
            bct = canQueryCache;
            bcu = telemetryClient;
            bcv = longRunningCubeQueryService;

            _ignoredProperties = new[] { "NAME", "MEMBER_VALUE", "Pelvazo - Safe to delete - EAD3D253-B541-42a6-B4EB-41B5C862AA78" };
        }

        /// <summary>
        /// The action returns nothing, so every caller declares a local, assigns it inside the
        /// lambda and returns it after this call. Values read from the connection are copied out
        /// inside the lambda.
        /// </summary>
        private void RunAdomdSafe(ICubeConnectionInfo connectionInfo, Action<AdomdConnection> operation)
        {
            SafeAdomdCommandRunner.Run(connectionInfo, operation, bct);
        }

        /// <summary>
        /// Each read looks up the CubeDef for ConnectionInfo.CubeName in a separate RunAdomdSafe
        /// call. GetASMember, GetMembers and the other query builders read it once for every query
        /// they build.
        /// </summary>
        public string CubeDefName
        {
            get
            {
                string name = null;
                RunAdomdSafe(ConnectionInfo, connection => { name = GetCubeDefinition(connection).Name; });
                return name;
            }
        }

        /// <summary>
        /// Same lookup as CubeDefName, reading the caption instead of the name.
        /// </summary>
        public string CubeDefCaption
        {
            get
            {
                string caption = null;
                RunAdomdSafe(ConnectionInfo, connection => { caption = GetCubeDefinition(connection).Caption; });
                return caption;
            }
        }

        /// <summary>
        /// Same lookup as CubeDefName, reading the description instead of the name.
        /// </summary>
        public string CubeDefDescription
        {
            get
            {
                string description = null;
                RunAdomdSafe(ConnectionInfo, connection => { description = GetCubeDefinition(connection).Description; });
                return description;
            }
        }

        public ICubeConnectionInfo ConnectionInfo
        {
            get { return bcr; }
        }

        public Version ServerVersion
        {
            get
            {
                string versionString = null;
                RunAdomdSafe(ConnectionInfo, connection => versionString = connection.ServerVersion);
                if (!Version.TryParse(versionString, out Version version))
                {
                    return null;
                }

                return version;
            }
        }

        /// <summary>
        /// Lists every cube on the connection whose type is not CubeType.Dimension. Server error
        /// responses are logged with server and database and then wrapped. OlapException is wrapped
        /// without logging. Both surface as GetCubesException.
        /// </summary>
        public IReadOnlyList<IPelvazoCube> GetCubes()
        {
            try
            {
                List<IPelvazoCube> cubes = new List<IPelvazoCube>();
                RunAdomdSafe(ConnectionInfo, connection =>
                {
                    foreach (CubeDef cube in connection.Cubes)
                    {
                        if (cube.Type != CubeType.Dimension)
                        {
                            cubes.Add(new PelvazoCube(cube.Name, cube.Caption, cube.Type));
                        }
                    }
                });
                return cubes;
            }
            catch (AdomdErrorResponseException ex)
            {
                Serilog.Log.Information(ex, "Error fetching cubes from {Server} / {Database}", ConnectionInfo.Server, ConnectionInfo.DatabaseName);

                throw new GetCubesException(ConnectionInfo.Server, ex);
            }
            catch (OlapException ex)
            {
                throw new GetCubesException(ConnectionInfo.Server, ex);
            }
        }

        /// <summary>
        /// Pairs an English message naming the server with localized text from OlapText, formatted
        /// with the server and the inner exception's message.
        /// </summary>
        private class GetCubesException : CubeConnectionFailedException
        {
            public GetCubesException(string server, Exception innerException)
                : base("Failed to get list of cubes from server " + server + ".",
                    OlapText.DataSourceConnectionFailedWithExceptionDetails.FormatWith(server, innerException.Message))
            {
            }
        }

        /// <summary>
        /// Resolves one hierarchy by unique name from a CubeDef and extracts its first display
        /// folder and a time flag. Hierarchy stays null when the lookup fails, and
        /// GetHierarchy(string, ICubeConnectionInfo) tests for that.
        /// </summary>
        private class GetHierarchyContainer
        {
            private readonly CubeDef _cubeDef;
            private readonly string _hierarchyUniqueName;

            public GetHierarchyContainer(CubeDef cubeDef, string hierarchyUniqueName)
            {
                _cubeDef = cubeDef;
                _hierarchyUniqueName = hierarchyUniqueName;
                // Starts as an empty string, so callers get "" rather than null when the hierarchy
                // has no folder.
                DisplayFolder = string.Empty;
            }

            public Hierarchy Hierarchy { get; private set; }

            public bool IsTimeDimension { get; private set; }

            public string DisplayFolder { get; private set; }

            /// <summary>
            /// Under Just My Code the debugger treats this method as non-user code, so the
            /// exceptions it catches do not stop a debugging session.
            /// </summary>
            [DebuggerNonUserCode]
            public void GetHierarchyWorker()
            {
                try
                {
                    // If this lookup throws ArgumentException, the catch below swallows it and
                    // Hierarchy stays null.
                    Hierarchy = (Hierarchy)_cubeDef.GetSchemaObject(SchemaObjectType.ObjectTypeHierarchy, _hierarchyUniqueName);
                    if ((Hierarchy.Properties.Find("HIERARCHY_DISPLAY_FOLDER") != null) &&
                        (!string.IsNullOrEmpty(Hierarchy.DisplayFolder)))
                    {
                        // A display folder can list several folders separated by ';', and only the
                        // first is kept: "Sales;Finance" becomes "Sales".
                        DisplayFolder = Hierarchy.DisplayFolder.Split(';')[0];
                    }

                    if (Hierarchy.Properties.Find("DIMENSION_TYPE") != null)
                    {
                        // The property value is unboxed as short, and only the value 1 sets
                        // IsTimeDimension. If this cast throws, Hierarchy is already set but
                        // IsTimeDimension stays false, and the general catch logs the error.
                        IsTimeDimension = (short)Hierarchy.Properties["DIMENSION_TYPE"].Value == 1;
                    }
                }
                catch (ArgumentException)
                {
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Error getting ADOMD hierarchy for {Cube}", _cubeDef.Name);
                }
            }
        }

        /// <summary>
        /// With the switch on, one pass over the normal connection is enough; hidden flags come
        /// only from DIMENSION_IS_VISIBLE. Otherwise a name set is taken from the normal connection
        /// and the full list from the hidden-objects connection, and anything missing from the
        /// first is marked hidden. Normal [A],[B] plus hidden [A],[B],[C] marks [C] hidden.
        /// </summary>
        public IEnumerable<IPelvazoDimension> GetDimensions()
        {
            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetDimensions(ConnectionInfo);
            }

            HashSet<string> visibleDimensions =
                GetDimensions(ConnectionInfo).Select(d => d.UniqueName).ToHashSet();

            // Materialized with ToArray so the IsHidden changes below land on the same objects
            // that are returned.
            PelvazoDimension[] dimensionsWithHiddenMembers = GetDimensions(ConnectionInfoWithHiddenMembers).ToArray();
            dimensionsWithHiddenMembers
                .Where(d => !visibleDimensions.Contains(d.UniqueName))
                .ForEach(d => d.IsHidden = true);

            return dimensionsWithHiddenMembers;
        }

        /// <summary>
        /// Dimensions with no hierarchies are skipped. The default hierarchy comes from
        /// DEFAULT_HIERARCHY and stays null when that property is missing or null.
        /// </summary>
        private IEnumerable<PelvazoDimension> GetDimensions(ICubeConnectionInfo connectionInfo)
        {
            List<PelvazoDimension> dimensions = new List<PelvazoDimension>();
            RunAdomdSafe(connectionInfo, connection =>
            {
                foreach (Dimension dim in GetCubeDefinition(connection).Dimensions)
                {
                    string defaultHierarchy = null;
                    if (dim.Properties.Find("DEFAULT_HIERARCHY") != null &&
                        dim.Properties["DEFAULT_HIERARCHY"].Value != null)
                    {
                        defaultHierarchy = dim.Properties["DEFAULT_HIERARCHY"].Value.ToString();

                        var hierarchies = dim.Hierarchies.Cast<Hierarchy>();

                        // A default that names none of this dimension's hierarchies is replaced by
                        // the first hierarchy's unique name, or null if the collection is empty.
                        if (hierarchies.None(h => h.UniqueName == defaultHierarchy))
                        {
                            defaultHierarchy = hierarchies.Select(h => h.UniqueName).FirstOrDefault();
                        }
                    }

                    if (dim.Hierarchies.Count > 0)
                    {
                        PelvazoDimension newDimension = new PelvazoDimension(dim.UniqueName, dim.Name, dim.Caption, dim.Description, defaultHierarchy, dim.DimensionType.ToString(), dim.Properties.Find("DIMENSION_MASTER_NAME")?.Value.ToString());
                        Property p = dim.Properties.Find("DIMENSION_IS_VISIBLE");
                        // Hidden only when the property exists and holds a bool false. A missing
                        // property or a non-bool value leaves the dimension visible.
                        newDimension.IsHidden = p is { Value: bool isVisible } && !isVisible;
                        dimensions.Add(newDimension);
                    }
                }
            });
            return dimensions;
        }

        /// <summary>
        /// An empty name is rejected with ArgumentNullException, the same as null. With the switch
        /// off, the same two-pass comparison as GetDimensions marks hierarchies that only the
        /// hidden-objects connection returns.
        /// </summary>
        public IEnumerable<IPelvazoHierarchy> GetHierarchies(string dimensionUniqueName)
        {
            if (string.IsNullOrEmpty(dimensionUniqueName))
            {
                throw new ArgumentNullException(nameof(dimensionUniqueName));
            }

            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetHierarchies(dimensionUniqueName, ConnectionInfo);
            }

            HashSet<string> visibleHierarchies =
                GetHierarchies(dimensionUniqueName, ConnectionInfo).Select(h => h.UniqueName).ToHashSet();

            // ToList keeps one set of objects, so the IsHidden changes below are visible in the
            // returned list.
            List<PelvazoHierarchy> hierarchiesWithHiddenMembers =
                GetHierarchies(dimensionUniqueName, ConnectionInfoWithHiddenMembers).ToList();
            hierarchiesWithHiddenMembers
                .Where(h => !visibleHierarchies.Contains(h.UniqueName))
                .ForEach(h => h.IsHidden = true);

            return hierarchiesWithHiddenMembers;
        }

        /// <summary>
        /// Finds the dimension by exact unique-name match and returns an empty list when there is
        /// none. The time flag here comes from DimensionTypeEnum.Time, unlike GetHierarchy, which
        /// reads DIMENSION_TYPE.
        /// </summary>
        private IEnumerable<PelvazoHierarchy> GetHierarchies(string dimensionUniqueName,
            ICubeConnectionInfo connectionInfo)
        {
            Dimension dimension = null;
            List<PelvazoHierarchy> hierarchies = new List<PelvazoHierarchy>();
            RunAdomdSafe(connectionInfo, connection =>
            {
                foreach (Dimension dim in GetCubeDefinition(connection).Dimensions)
                {
                    if (dim.UniqueName == dimensionUniqueName)
                    {
                        dimension = dim;
                        break;
                    }
                }

                if (dimension != null)
                {
                    foreach (Hierarchy h in dimension.Hierarchies)
                    {
                        string displayFolder = string.Empty;
                        if ((h.Properties.Find("HIERARCHY_DISPLAY_FOLDER") != null) &&
                            (!string.IsNullOrEmpty(h.DisplayFolder)))
                        {
                            displayFolder = h.DisplayFolder.Split(';')[0];
                        }

                        bool isTimeDimension = dimension.DimensionType == DimensionTypeEnum.Time;
                        (bool hasCustomRollup, int levelCount) = GetLevelInfo(h);
                        hierarchies.Add(new PelvazoHierarchy(h.UniqueName, h.Name, h.Caption, h.Description, displayFolder,
                            h.ParentDimension.UniqueName,
                            HierarchyOrigin(h), h.DefaultMember, isTimeDimension, hasCustomRollup, HasAllLevel(h),
                            levelCount, "Caption")
                            {
                                IsHidden = h.Properties.Find("HIERARCHY_IS_VISIBLE") is { Value: bool isVisible } && !isVisible
                            });
                    }
                }
            });
            return hierarchies;
        }

        private static bool HasAllLevel(Hierarchy hierarchy)
        {
            // True only when ALL_MEMBER exists with a non-null value. A missing property yields
            // null through ?. and so false.
            return hierarchy.Properties.Find("ALL_MEMBER")?.Value is not null;
        }

        /// <summary>
        /// With the switch off, the normal connection is tried first. Only a hierarchy that appears
        /// solely through the hidden-objects connection is marked hidden. Null when neither
        /// connection finds the name.
        /// </summary>
        public IPelvazoHierarchy GetHierarchy(string hierarchyUniqueName)
        {
            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetHierarchy(hierarchyUniqueName, ConnectionInfo);
            }

            var hierarchy = GetHierarchy(hierarchyUniqueName, ConnectionInfo);
            if (hierarchy == null)
            {
                hierarchy = GetHierarchy(hierarchyUniqueName, ConnectionInfoWithHiddenMembers);
                if (hierarchy != null)
                {
                    hierarchy.IsHidden = true;
                }
            }

            return hierarchy;
        }

        /// <summary>
        /// Returns null when the container's lookup failed, for example when GetSchemaObject threw
        /// ArgumentException for an unknown name.
        /// </summary>
        private PelvazoHierarchy GetHierarchy(string hierarchyUniqueName, ICubeConnectionInfo connectionInfo)
        {
            PelvazoHierarchy hierarchy = null;
            RunAdomdSafe(connectionInfo, connection =>
            {
                GetHierarchyContainer container = new GetHierarchyContainer(GetCubeDefinition(connection), hierarchyUniqueName);
                container.GetHierarchyWorker();
                if (container.Hierarchy != null)
                {
                    (bool hasCustomRollup, int levelCount) = GetLevelInfo(container.Hierarchy);
                    hierarchy = new PelvazoHierarchy(container.Hierarchy.UniqueName, container.Hierarchy.Name,
                        container.Hierarchy.Caption, container.Hierarchy.Description, container.DisplayFolder,
                        container.Hierarchy.ParentDimension.UniqueName, HierarchyOrigin(container.Hierarchy),
                        container.Hierarchy.DefaultMember, container.IsTimeDimension,
                        hasCustomRollup,
                        HasAllLevel(container.Hierarchy),
                        levelCount, "Caption")
                    {
                        IsHidden = container.Hierarchy.Properties.Find("HIERARCHY_IS_VISIBLE") is { Value: bool isVisible } && !isVisible
                    };
                }
            });
            return hierarchy;
        }

        /// <summary>
        /// Maps the three ADOMD origins one to one. Any other value throws
        /// ArgumentOutOfRangeException, so a hierarchy with an unlisted origin fails the whole
        /// enumeration that reached it.
        /// </summary>
        private static Pelvazo.Query.CubeModel.PelvazoHierarchyOrigin HierarchyOrigin(Hierarchy hierarchy)
        {
            switch (hierarchy.HierarchyOrigin)
            {
                case Microsoft.AnalysisServices.AdomdClient.HierarchyOrigin.UserHierarchy:
                    return Pelvazo.Query.CubeModel.PelvazoHierarchyOrigin.UserHierarchy;

                case Microsoft.AnalysisServices.AdomdClient.HierarchyOrigin.AttributeHierarchy:
                    return Pelvazo.Query.CubeModel.PelvazoHierarchyOrigin.AttributeHierarchy;

                case Microsoft.AnalysisServices.AdomdClient.HierarchyOrigin.ParentChildHierarchy:
                    return Pelvazo.Query.CubeModel.PelvazoHierarchyOrigin.ParentChildHierarchy;

                default:
                    throw new ArgumentOutOfRangeException(nameof(hierarchy));
            }
        }

        /// <summary>
        /// Chooses between the object model and an MDSCHEMA_LEVELS query, the same switch that
        /// selects the lookup paths in the public methods.
        /// </summary>
        private (bool HasCustomRollup, int LevelCount) GetLevelInfo(Hierarchy hierarchy)
        {
            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetLevelInfoFromCubeDef(hierarchy);
            }

            return GetLevelInfoFromSchemaRowset(hierarchy.UniqueName);
        }

        private static (bool HasCustomRollup, int LevelCount) GetLevelInfoFromCubeDef(Hierarchy hierarchy)
        {
            // Counts the levels the CubeDef exposes on the current connection.
            int levelCount = hierarchy.Levels.Count;

            // A rollup counts when any level has the expression, column or skipped-levels bit. The
            // custom-member-properties and unary-operator bits are ignored. Settings 9 (1|8) gives
            // true; 24 (8|16) gives false.
            bool hasCustomRollup = hierarchy.Levels.Cast<Level>().Any(level =>
                ((CustomRollupSettings)level.Properties["CUSTOM_ROLLUP_SETTINGS"].Value)
                .HasAnyFlag(CustomRollupSettings.CustomRollupExpression,
                    CustomRollupSettings.CustomRollupColumn, CustomRollupSettings.SkippedLevels));
            return (HasCustomRollup: hasCustomRollup, LevelCount: levelCount);
        }

        /// <summary>
        /// Queries levels of both visibilities, so LevelCount includes hidden levels. The rollup
        /// test matches GetLevelInfoFromCubeDef.
        /// </summary>
        private (bool HasCustomRollup, int LevelCount) GetLevelInfoFromSchemaRowset(string hierarchyUniqueName)
        {
            SchemaRowset rowset = SchemaRowset.MDSCHEMA_LEVELS;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "HIERARCHY_UNIQUE_NAME", hierarchyUniqueName },
                { "LEVEL_VISIBILITY", (int)Visibility.Either }
            };

            // Reads all rows into a list once, because both the rollup test and the count use
            // them.
            List<DataRow> rows = RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>().ToList();
            bool hasCustomRollup = rows.Any(r =>
                ((CustomRollupSettings)r["CUSTOM_ROLLUP_SETTINGS"]).HasAnyFlag(CustomRollupSettings
                    .CustomRollupExpression, CustomRollupSettings.CustomRollupColumn,
                    CustomRollupSettings.SkippedLevels));
            return (HasCustomRollup: hasCustomRollup, LevelCount: rows.Count);
        }

        /// <summary>
        /// Asks the server for the DIMENSION_UNIQUE_NAME property of the given attribute
        /// expression. With "[Geo].[City]" the query is "SELECT [Geo].[City] properties
        /// DIMENSION_UNIQUE_NAME ON 0 FROM [cube]". The answer is read from the first member of the
        /// first position.
        /// </summary>
        public string GetDimensionForHiddenAttribute(string attributeUniqueName)
        {
            StringBuilder mdx = new StringBuilder();
            mdx.Append($"SELECT {attributeUniqueName} properties DIMENSION_UNIQUE_NAME ON 0\n");
            mdx.Append($"FROM [{CubeDefName}]\n");
            CellSet results = ExecuteTest(mdx.ToString());

            return (string)results.Axes[0].Positions[0].Members[0].MemberProperties["DIMENSION_UNIQUE_NAME"].Value;
        }

        /// <summary>
        /// Keeps a named set only when the first comma-separated entry of its DIMENSIONS property
        /// equals the hierarchy name exactly. "[Geo].[City],[Product].[Color]" matches
        /// "[Geo].[City]" but not "[Product].[Color]".
        /// </summary>
        public IEnumerable<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName)
        {
            if (string.IsNullOrEmpty(hierarchyUniqueName))
            {
                throw new ArgumentNullException(nameof(hierarchyUniqueName));
            }

            List<IPelvazoNamedSet> namedSets = new List<IPelvazoNamedSet>();
            RunAdomdSafe(ConnectionInfo, connection =>
            {
                foreach (NamedSet namedSet in GetCubeDefinition(connection).NamedSets)
                {
                    var dimensions = namedSet.Properties.Find("DIMENSIONS");
                    if (dimensions != null && !string.IsNullOrEmpty((string)dimensions.Value) &&
                        hierarchyUniqueName == ((string)dimensions.Value).Split(',')[0])
                    {
                        string uniqueName = namedSet.Name;
                        // Set names without brackets are wrapped: "Top Cities" becomes "[Top
                        // Cities]". The raw name is still passed separately to the constructor.
                        if (!uniqueName.StartsWith("["))
                        {
                            uniqueName = "[" + uniqueName + "]";
                        }

                        string displayFolder = string.Empty;
                        if (namedSet.Properties != null)
                        {
                            var setDisplayFolder = namedSet.Properties.Find("SET_DISPLAY_FOLDER");
                            if (setDisplayFolder != null && !string.IsNullOrEmpty((string)setDisplayFolder.Value))
                            {
                                // Same first-folder rule as hierarchies: "A;B" becomes "A".
                                displayFolder = setDisplayFolder.Value.ToString().Split(';')[0];
                            }
                        }

                        IPelvazoNamedSet set = new PelvazoNamedSet(uniqueName, hierarchyUniqueName, namedSet.Name,
                            namedSet.Caption, namedSet.Description, displayFolder, ObjectSource.AnalysisServices);
                        namedSets.Add(set);
                    }
                }
            });
            return namedSets;
        }

        /// <summary>
        /// Same two-pass scheme as GetDimensions. Hidden flags come from MEASURE_IS_VISIBLE when
        /// the switch is on, or from absence on the normal connection when it is off.
        /// </summary>
        public IEnumerable<IPelvazoMeasure> GetMeasures()
        {
            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetMeasures(ConnectionInfo);
            }

            HashSet<string> visibleMeasureNames =
                GetMeasures(ConnectionInfo).Select(m => m.UniqueName).ToHashSet();
            // The private overload returns its List, so the IsHidden changes below persist in the
            // objects returned.
            IEnumerable<PelvazoMeasure> measuresWithHiddenMembers = GetMeasures(ConnectionInfoWithHiddenMembers);

            measuresWithHiddenMembers
                .Where(m => !visibleMeasureNames.Contains(m.UniqueName))
                .ForEach(m => m.IsHidden = true);

            return measuresWithHiddenMembers;
        }

        /// <summary>
        /// Builds a new hidden-objects connection description from bcr on every read.
        /// </summary>
        private ICubeConnectionInfo ConnectionInfoWithHiddenMembers => bcr.WithHiddenObjects();

        /// <summary>
        /// Properties that are missing or empty fall back to empty strings, and the aggregator
        /// falls back to UnknownOrDax. Each measure's culture is looked up in a map built by one
        /// MDX query before the loop.
        /// </summary>
        private IEnumerable<PelvazoMeasure> GetMeasures(ICubeConnectionInfo connectionInfo)
        {
            List<PelvazoMeasure> measures = new List<PelvazoMeasure>();
            RunAdomdSafe(connectionInfo, connection =>
            {
                CubeDef cube = GetCubeDefinition(connection);
                // Runs inside the RunAdomdSafe lambda, and always against ConnectionInfo,
                // whichever connection info this overload received.
                var measureCultures = GetMeasureCultures();
                foreach (Measure measure in cube.Measures)
                {
                    string measureGroup = string.Empty;
                    string displayFolder = string.Empty;
                    string format = string.Empty;
                    MeasureAggregator aggregator = MeasureAggregator.UnknownOrDax;

                    if (measure.Properties != null)
                    {
                        Property p = measure.Properties.Find("MEASUREGROUP_NAME");
                        if (p != null && !string.IsNullOrEmpty((string)p.Value))
                        {
                            measureGroup = (string)p.Value;
                        }

                        p = measure.Properties.Find("MEASURE_DISPLAY_FOLDER");
                        if (p != null && !string.IsNullOrEmpty((string)p.Value))
                        {
                            displayFolder = p.Value.ToString().Split(';')[0];
                        }

                        p = measure.Properties.Find("DEFAULT_FORMAT_STRING");
                        if (p != null && !string.IsNullOrEmpty((string)p.Value))
                        {
                            format = (string)p.Value;
                        }

                        p = measure.Properties.Find("MEASURE_AGGREGATOR");
                        // Taken only when the value is a boxed int. Any other type keeps
                        // UnknownOrDax.
                        if (p != null && p.Value is int measureAggregator)
                        {
                            aggregator = (MeasureAggregator)measureAggregator;
                        }
                    }

                    measures.Add(new PelvazoMeasure(measure.UniqueName, measure.Name, measure.Caption,
                        measure.Description, measureGroup, displayFolder, format, aggregator, measureCultures.Get(measure.UniqueName)
                        , ObjectSource.AnalysisServices)
                        {
                            IsHidden = measure.Properties?.Find("MEASURE_IS_VISIBLE") is { Value: bool isVisible } && !isVisible
                        });
                }
            });
            return measures;
        }

        /// <summary>
        /// Selects every measure on axis 0 with the LANGUAGE cell property. With a single axis,
        /// cell i belongs to tuple i, which is why one counter walks both. Measures whose LANGUAGE
        /// is null get no entry.
        /// </summary>
        private IDictionary<string, CultureInfo> GetMeasureCultures()
        {
            string mdx = $"SELECT Measures.AllMembers ON 0 FROM [{ConnectionInfo.CubeName}] CELL PROPERTIES LANGUAGE";

            CellSet results = ExecuteTest(mdx);

            var dict = new Dictionary<string, CultureInfo>();
            int i = 0;
            foreach (Tuple pos in results.Axes[0].Set.Tuples)
            {
                CellProperty p = results.Cells[i].CellProperties["LANGUAGE"];
                if (p != null && p.Value is not null)
                {
                    Member m = pos.Members[0];
                    // The LCID is converted with the invariant culture and turned into a cached
                    // CultureInfo through GetCultureInfo.
                    int lcid = Convert.ToInt32(
                        p.Value,
                        CultureInfo.InvariantCulture);
                    dict[m.UniqueName] = CultureInfo.GetCultureInfo(lcid);
                }

                i++;
            }

            return dict;
        }

        /// <summary>
        /// Resolves the level first to learn its hierarchy, then asks GetMembers for the level's
        /// AllMembers, without calculated members.
        /// </summary>
        public IEnumerable<IPelvazoMember> GetMembersForLevel(string levelUniqueName, int maxMemberCount, Search search)
        {
            if (string.IsNullOrEmpty(levelUniqueName))
            {
                throw new ArgumentNullException(nameof(levelUniqueName));
            }

            IPelvazoLevel pelvazoLevel = GetLevel(levelUniqueName);

            return GetMembers(pelvazoLevel.HierarchyUniqueName, levelUniqueName, false, maxMemberCount, search);
        }

        /// <summary>
        /// Null when GetASMember finds nothing, which includes queries that failed with an error
        /// response or a syntax error.
        /// </summary>
        public IPelvazoMember GetMember(string uniqueName)
        {
            if (uniqueName == null)
            {
                throw new ArgumentNullException(nameof(uniqueName));
            }

            IPelvazoMember member = null;
            Member asMember = GetASMember(uniqueName);
            if (asMember != null)
            {
                member = new AdomdMemberFactory(this).BuildMember(asMember);
            }

            return member;
        }

        /// <summary>
        /// Tuple&lt;string, string&gt; here is System.Tuple. The Tuple alias at the top is
        /// non-generic, so it does not apply to the generic form. Returns null when the member is
        /// not found.
        /// </summary>
        public Tuple<string, string> GetMemberCaptionAndDescription(string uniqueName)
        {
            if (uniqueName == null)
            {
                throw new ArgumentNullException(nameof(uniqueName));
            }

            Member asMember = GetASMember(uniqueName);
            if (asMember != null)
            {
                return new Tuple<string, string>(asMember.Caption, asMember.Description);
            }

            return null;
        }

        /// <summary>
        /// The rowset query runs immediately, but the Where and Select are deferred until the
        /// caller enumerates. Rows for ignored names and for KEYn/TRANn names are dropped.
        /// </summary>
        public IEnumerable<IPelvazoMemberProperty> GetMemberProperties(string levelUniqueName)
        {
            if (levelUniqueName == null)
            {
                throw new ArgumentNullException(nameof(levelUniqueName));
            }

            SchemaRowset rowset = SchemaRowset.MDSCHEMA_PROPERTIES;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "LEVEL_UNIQUE_NAME", levelUniqueName },
                {
                    "PROPERTY_VISIBILITY", (int)Visibility.Either
                }
            };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Where(row => !_ignoredProperties.Contains(row["PROPERTY_NAME"].ToString()) && !DatabaseKeyProperty.IsMatch(row["PROPERTY_NAME"].ToString()))
                .Select(CreateMemberProperty);
        }

        private static PelvazoMemberProperty CreateMemberProperty(DataRow row)
        {
            string levelUniqueName = row["LEVEL_UNIQUE_NAME"].ToString();
            string propertyName = row["PROPERTY_NAME"].ToString();
            string caption = row["PROPERTY_CAPTION"].ToString();
            string description = row["DESCRIPTION"].ToString();
            // Enum.TryParse also accepts numeric text, so "2" maps to the value 2 whether or not
            // it is named. Text that does not parse leaves default(PropertyType).
            Enum.TryParse(row["PROPERTY_CONTENT_TYPE"].ToString(), out PropertyType propertyType);
            return new PelvazoMemberProperty(levelUniqueName, propertyName, propertyType, caption, description);
        }

        /// <summary>
        /// Always runs against ConnectionInfo, never the hidden-objects variant, so hidden objects
        /// are reached only through the *_VISIBILITY restrictions.
        /// </summary>
        private DataSet RunSchemaRowsetQuery(SchemaRowset rowset, AdomdRestrictionCollection adomdRestrictionList)
        {
            DataSet dataset = null;

            RunAdomdSafe(ConnectionInfo, connection =>
            {
                dataset = connection.GetSchemaDataSet(rowset.ToString(), adomdRestrictionList);
            });

            return dataset;
        }

        /// <summary>
        /// Takes two steps: list the property names available at this member, then query the member
        /// asking for exactly those properties. Level "[Geo].[City].[City]" with property "Size" is
        /// requested as "[Geo].[City].[City].[Size]".
        /// </summary>
        public Dictionary<string, string> GetMemberPropertyValues(string uniqueName)
        {
            if (uniqueName == null)
            {
                throw new ArgumentNullException(nameof(uniqueName));
            }

            SchemaRowset rowset = SchemaRowset.MDSCHEMA_PROPERTIES;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "MEMBER_UNIQUE_NAME", uniqueName },
                {
                    "PROPERTY_VISIBILITY", (int)Visibility.Either
                }
            };

            // Deferred over an in-memory DataSet. GetASMember enumerates it twice, for Any and for
            // the join, with no second server call.
            IEnumerable<string> properties =
                RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                    .Where(row => !_ignoredProperties.Contains(row["PROPERTY_NAME"].ToString()) && !DatabaseKeyProperty.IsMatch(row["PROPERTY_NAME"].ToString()))
                    .Select(row =>
                        $"{row["LEVEL_UNIQUE_NAME"]}.[{row["PROPERTY_NAME"]}]");

            Member member = GetASMember(uniqueName, properties);
            if (member is null)
            {
                Serilog.Log.Warning("Member {UniqueName} is in cube definition, but wasn't in the cube", uniqueName);
                return new Dictionary<string, string>();
            }
            // Keys are the names the server returns, and null values stay null.
            return member.MemberProperties.Cast<MemberProperty>()
                .ToDictionary(p => p.Name,
                    p => p.Value?.ToString());
        }

        /// <summary>
        /// Costs one extra query: the parent is fetched first to learn its hierarchy, then its
        /// Children are listed, including calculated members when no filter is given.
        /// </summary>
        public IEnumerable<IPelvazoMember> GetMembersForParent(string parentUniqueName, int maxMemberCount, Search search)
        {
            if (parentUniqueName == null)
            {
                throw new ArgumentNullException(nameof(parentUniqueName));
            }

            IPelvazoMember pelvazoMember = GetMember(parentUniqueName);

            return GetMembers(pelvazoMember.Hierarchy, parentUniqueName, true, maxMemberCount, search);
        }

        /// <summary>
        /// For multidimensional cubes, "SELECT Measures ON 0" puts the measures' default member on
        /// the axis. Its name is kept if MDSCHEMA_MEASURES finds it. Otherwise the first member of
        /// Members plus AllMembers is used.
        /// </summary>
        public string GetDefaultMeasure()
        {
            if (ConnectionInfo.StorageEngine == StorageEngine.Tabular)
            {
                return DefaultTabularMeasure;
            }

            StringBuilder mdx = new StringBuilder();
            mdx.Append("SELECT Measures ON 0\n");
            mdx.Append($"FROM [{CubeDefName}]\n");
            CellSet results = ExecuteTest(mdx.ToString());

            string defaultMeasure = results.Axes[0].Positions[0].Members[0].UniqueName;
            if (GetMeasure(defaultMeasure) == null)
            {
                mdx = new StringBuilder();
                mdx.Append("SELECT {Measures.Members, Measures.AllMembers} ON 0, {} on 1\n");
                mdx.Append($"FROM [{CubeDefName}]\n");
                results = ExecuteTest(mdx.ToString());

                defaultMeasure = results.Axes[0].Positions[0].Members[0].UniqueName;
            }

            return defaultMeasure;
        }

        /// <summary>
        /// CallerMemberName records the calling method, such as GetIsLeaf, as the dependency name.
        /// Result is set to true only after the query returns, so a throwing query disposes the
        /// scope without it.
        /// </summary>
        public CellSet ExecuteTest(string mdxQuery, [CallerMemberName] string caller = "")
        {
            using ITelemetryClientTrackDependencyContext scope =
                bcu.TrackDependency("MdxQuery", caller, nameof(ExecuteTest));
            CellSet result = bcs.ExecuteCellSetSafe(mdxQuery, caller);
            scope.Result = true;
            return result;
        }

        public void EnsureCanQueryCube(string cubeName)
        {
            bcs.EnsureCanQueryCube(cubeName, nameof(EnsureCanQueryCube));
        }

        /// <summary>
        /// Defines a calculated member returning the element's UniqueName. Element "[Geo].[City]"
        /// on cube "Sales" gives "WITH MEMBER TestMember AS [Geo].[City].UniqueName SELECT {
        /// TestMember } ON 0 FROM [Sales]". True when the first cell holds a value.
        /// </summary>
        public bool CanQueryUniqueName(string cubeName, string elementName)
        {
            try
            {
                Cell cell = ExecuteTest("WITH MEMBER TestMember AS " + elementName +
                                        ".UniqueName SELECT { TestMember } ON 0 FROM [" + cubeName + "]",
                    nameof(CanQueryUniqueName)).Cells.Cast<Cell>().FirstOrDefault();

                return (cell is { Value: not null });
            }
            catch (AdomdErrorResponseException ex)
            {
                // An error response counts as true only for this one error code; any other code
                // gives false. Exceptions of other types propagate.
                return ex.ErrorCode == -1056309197;
            }
        }

        public IPelvazoLevel GetLevel(string levelUniqueName)
        {
            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetLevelFromCubeDef(levelUniqueName);
            }

            return GetLevelFromSchemaRowset(levelUniqueName);
        }

        /// <summary>
        /// A name that GetSchemaObject rejects with ArgumentException leaves level null, which the
        /// caller receives.
        /// </summary>
        private IPelvazoLevel GetLevelFromCubeDef(string levelUniqueName)
        {
            IPelvazoLevel level = null;

            RunAdomdSafe(ConnectionInfo, connection =>
            {
                var cubeDef = GetCubeDefinition(connection);
                try
                {
                    Level asLevel = (Level)cubeDef.GetSchemaObject(SchemaObjectType.ObjectTypeLevel, levelUniqueName);
                    level = new PelvazoLevel(asLevel.UniqueName, asLevel.Name, asLevel.Caption, asLevel.Description,
                        asLevel.LevelNumber,
                        asLevel.ParentHierarchy.UniqueName, asLevel.ParentHierarchy.ParentDimension.UniqueName);
                }
                catch (ArgumentException)
                {
                }
            });

            return level;
        }

        private IPelvazoLevel GetLevelFromSchemaRowset(string levelUniqueName)
        {
            SchemaRowset rowset = SchemaRowset.MDSCHEMA_LEVELS;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "LEVEL_UNIQUE_NAME", levelUniqueName },
                {
                    "LEVEL_VISIBILITY", (int)Visibility.Either
                }
            };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Select(row => new PelvazoLevel(row["LEVEL_UNIQUE_NAME"].ToString(), row["LEVEL_NAME"].ToString(),
                    row["LEVEL_CAPTION"].ToString(), row["DESCRIPTION"].ToString(), (int)(uint)row["LEVEL_NUMBER"],
                    row["HIERARCHY_UNIQUE_NAME"].ToString(),
                    row["DIMENSION_UNIQUE_NAME"].ToString()))
                .FirstOrDefault();
        }

        /// <summary>
        /// MEASURE_VISIBILITY Either finds hidden measures too, and IsHidden is set from
        /// MEASURE_IS_VISIBLE. Null when no row matches.
        /// </summary>
        public IPelvazoMeasure GetMeasure(string uniqueName)
        {
            SchemaRowset rowset = SchemaRowset.MDSCHEMA_MEASURES;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "MEASURE_UNIQUE_NAME", uniqueName },
                {
                    "MEASURE_VISIBILITY", (int)Visibility.Either
                }
            };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Select(row => new PelvazoMeasure(row["MEASURE_UNIQUE_NAME"].ToString(), row["MEASURE_NAME"].ToString(),
                    row["MEASURE_CAPTION"].ToString(), row["DESCRIPTION"].ToString(),
                    row["MEASUREGROUP_NAME"].ToString(), row["MEASURE_DISPLAY_FOLDER"].ToString(),
                    row["DEFAULT_FORMAT_STRING"].ToString(), (MeasureAggregator)row["MEASURE_AGGREGATOR"],
                    GetLanguage(uniqueName), ObjectSource.AnalysisServices)
                {
                    IsHidden = !(bool)row["MEASURE_IS_VISIBLE"]
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Selects the one measure with the LANGUAGE cell property and reads the single cell. Null
        /// when the property is missing or has no value.
        /// </summary>
        private CultureInfo GetLanguage(string uniqueName)
        {
            string mdx = $"SELECT {uniqueName} ON 0 FROM [{ConnectionInfo.CubeName}] CELL PROPERTIES LANGUAGE";
            CellSet results = ExecuteTest(mdx);
            var lcidProp = results.Cells[0].CellProperties["LANGUAGE"];
            if (lcidProp is not null && lcidProp.Value is not null)
            {
                int lcid = Convert.ToInt32(
                    results.Cells[0].CellProperties["LANGUAGE"].Value,
                    CultureInfo.InvariantCulture);
                return CultureInfo.GetCultureInfo(lcid);
            }

            return null;
        }

        /// <summary>
        /// Returns the first matching measure group, or null when the rowset is empty.
        /// </summary>
        public IPelvazoMeasureGroup GetMeasureGroup(string name)
        {
            SchemaRowset rowset = SchemaRowset.MDSCHEMA_MEASUREGROUPS;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "MEASUREGROUP_NAME", name }
            };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Select(row => new PelvazoMeasureGroup(
                    row["MEASUREGROUP_NAME"].ToString(),
                    row["MEASUREGROUP_CAPTION"].ToString(),
                    row["DESCRIPTION"].ToString()))
                .FirstOrDefault();
        }

        public IPelvazoNamedSet GetNamedSet(string name)
        {
            SchemaRowset rowset = SchemaRowset.MDSCHEMA_SETS;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "SET_NAME", name.TrimStart('[').TrimEnd(']') }
            };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Select(row =>
                {
                    var uniqueName = EnsureNamedSetsAreSquareBracketed(row["SET_NAME"].ToString());
                    // A DBNull field turns into an empty string through ToString before the split,
                    // and then goes through NullIfEmpty.
                    var dimensions = row["DIMENSIONS"]?.ToString()
                        .Split(",").First().NullIfEmpty();
                    return new PelvazoNamedSet(uniqueName, dimensions, 
                        row["SET_CAPTION"].ToString(),
                        row["DESCRIPTION"].ToString(), row["SET_DISPLAY_FOLDER"].ToString());
                })
                .FirstOrDefault();
        }

        private static string EnsureNamedSetsAreSquareBracketed(string uniqueName)
        {
            // Uses an ordinal comparison, so the check does not depend on the current culture.
            if (!uniqueName.StartsWith("[", StringComparison.Ordinal))
            {
                return "[" + uniqueName + "]";
            }

            return uniqueName;
        }

        /// <summary>
        /// Finds the cube named by ConnectionInfo.CubeName. Cache-expired and error-response
        /// exceptions pass through unchanged; any other exception becomes
        /// CubeConnectionFailedException with server text. The exception thrown for a missing cube
        /// is itself caught by this filter and ends up as the inner exception of one carrying the
        /// server text.
        /// </summary>
        private CubeDef GetCubeDefinition(AdomdConnection connection)
        {
            try
            {
                string cubeName = ConnectionInfo.CubeName;
                return connection.Cubes.Find(cubeName)
                   ?? throw new CubeConnectionFailedException($"Failed to connect to cube '{cubeName}'",
                        OlapText.CubeDefFailed.FormatWith(cubeName));
            }
            catch (Exception ex) when (!(ex is AdomdCacheExpiredException) && !(ex is AdomdErrorResponseException))
            {
                throw new CubeConnectionFailedException($"Failed to connect to cube '{ConnectionInfo.CubeName}'",
                    OlapText.DataSourceConnectionFailed.FormatWith(ConnectionInfo.Server), ex);
            }
        }

        /// <summary>
        /// Rejects only null, not empty, then follows the same switch as GetLevel.
        /// </summary>
        public IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName)
        {
            if (hierarchyUniqueName == null)
            {
                throw new ArgumentNullException(nameof(hierarchyUniqueName));
            }

            if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
            {
                return GetLevelsFromCubeDef(hierarchyUniqueName);
            }

            return GetLevelsFromSchemaRowset(hierarchyUniqueName);
        }

        /// <summary>
        /// An unknown hierarchy name ends in the swallowed ArgumentException and an empty list.
        /// </summary>
        private IEnumerable<IPelvazoLevel> GetLevelsFromCubeDef(string hierarchyUniqueName)
        {
            List<IPelvazoLevel> levels = new List<IPelvazoLevel>();
            RunAdomdSafe(ConnectionInfo, connection =>
            {
                CubeDef cubeDef = GetCubeDefinition(connection);
                try
                {
                    Hierarchy hierarchy =
                        (Hierarchy)cubeDef.GetSchemaObject(SchemaObjectType.ObjectTypeHierarchy, hierarchyUniqueName);
                    foreach (Level level in hierarchy.Levels)
                    {
                        levels.Add(new PelvazoLevel(level.UniqueName, level.Name, level.Caption, level.Description,
                            level.LevelNumber, hierarchy.UniqueName,
                            hierarchy.ParentDimension.UniqueName));
                    }
                }
                catch (ArgumentException)
                {
                }
            });

            return levels;
        }

        /// <summary>
        /// Includes hidden levels and uses the same uint-to-int unboxing as
        /// GetLevelFromSchemaRowset. Deferred past the rowset query, like GetMemberProperties.
        /// </summary>
        private IEnumerable<IPelvazoLevel> GetLevelsFromSchemaRowset(string hierarchyUniqueName)
        {
            SchemaRowset rowset = SchemaRowset.MDSCHEMA_LEVELS;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
                        {
                            { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                            { "CUBE_NAME", ConnectionInfo.CubeName },
                            { "HIERARCHY_UNIQUE_NAME", hierarchyUniqueName },
                            {
                                "LEVEL_VISIBILITY", (int)Visibility.Either
                            }
                        };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Select(row => new PelvazoLevel(row["LEVEL_UNIQUE_NAME"].ToString(), row["LEVEL_NAME"].ToString(),
                    row["LEVEL_CAPTION"].ToString(), row["DESCRIPTION"].ToString(), (int)(uint)row["LEVEL_NUMBER"],
                    row["HIERARCHY_UNIQUE_NAME"].ToString(),
                    row["DIMENSION_UNIQUE_NAME"].ToString()));
        }

        /// <summary>
        /// Looks up actions of the given type at a member coordinate.
        /// </summary>
        public IEnumerable<IPelvazoAction> GetMemberActions(string memberUniqueName, ActionTypes actionType)
        {
            return GetActions(memberUniqueName, actionType, RestrictionCoordinateType.Member);
        }

        /// <summary>
        /// Drill-through actions are cell actions of type DrillThrough.
        /// </summary>
        public IEnumerable<IPelvazoAction> GetDrillThroughActions(string memberExpression)
        {
            return GetCellActions(memberExpression, ActionTypes.DrillThrough);
        }

        public IEnumerable<IPelvazoAction> GetCellActions(string memberExpression, ActionTypes actionType)
        {
            return GetActions(memberExpression, actionType, RestrictionCoordinateType.Cell);
        }

        /// <summary>
        /// COORDINATE_TYPE is sent as invariant text of the enum's number, so Cell becomes "6",
        /// while ACTION_TYPE goes as an int. ACTION_TYPE in each row is unboxed as int before the
        /// enum cast.
        /// </summary>
        private IEnumerable<IPelvazoAction> GetActions(string memberExpression, ActionTypes actionType,
            RestrictionCoordinateType coordinateType)
        {
            if (memberExpression == null)
            {
                throw new ArgumentNullException(nameof(memberExpression));
            }

            SchemaRowset rowset = SchemaRowset.MDSCHEMA_ACTIONS;
            AdomdRestrictionCollection restrictionList = new AdomdRestrictionCollection
            {
                { "CATALOG_NAME", ConnectionInfo.DatabaseName },
                { "CUBE_NAME", ConnectionInfo.CubeName },
                { "COORDINATE", memberExpression },
                {
                    "COORDINATE_TYPE", Convert.ToInt32(coordinateType, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)
                },
                { "ACTION_TYPE", (int)actionType }
            };

            return RunSchemaRowsetQuery(rowset, restrictionList).Tables[0].Rows.Cast<DataRow>()
                .Select(row => new PelvazoAction(row["ACTION_NAME"].ToString(),
                    row["ACTION_CAPTION"].ToString(), row["DESCRIPTION"].ToString(), (ActionTypes)(int)row["ACTION_TYPE"],
                    row["CONTENT"].ToString()));
        }

        /// <summary>
        /// With one property KEY0, the text is "SELECT {name}\nPROPERTIES KEY0 ON 0\nFROM
        /// [cube]\nCELL PROPERTIES CELL_ORDINAL\n". The leading space in " ON 0" keeps it apart
        /// from the property list. Error responses and MDX syntax errors leave results null, so the
        /// member is null.
        /// </summary>
        private Member GetASMember(string uniqueName, IEnumerable<string> properties)
        {
            string mdx = "SELECT {" + uniqueName + "}\n";
            if (properties.Any())
            {
                mdx += "PROPERTIES " + properties.Join(", ");
            }

            mdx += " ON 0\n";
            mdx += $"FROM [{CubeDefName}]\n";
            mdx += "CELL PROPERTIES CELL_ORDINAL\n";
            CellSet results = null;
            try
            {
                results = ExecuteTest(mdx);
            }
            catch (AdomdErrorResponseException)
            {
            }
            catch (MdxSyntaxErrorException)
            {
            }

            Member member = null;
            // Returns the first member of the first tuple, and only when both the tuple and member
            // collections are non-empty.
            if (results != null && results.Axes[0].Set.Tuples.Count > 0 &&
                results.Axes[0].Set.Tuples[0].Members.Count > 0)
            {
                member = results.Axes[0].Set.Tuples[0].Members[0];
            }

            return member;
        }

        /// <summary>
        /// The fixed set of intrinsic properties requested for single-member lookups by GetMember
        /// and GetMemberCaptionAndDescription.
        /// </summary>
        private Member GetASMember(string uniqueName)
        {
            return GetASMember(uniqueName, new[]
            {
                "MEMBER_TYPE", "DIMENSION_UNIQUE_NAME", "HIERARCHY_UNIQUE_NAME", "LEVEL_UNIQUE_NAME",
                "PARENT_UNIQUE_NAME", "CHILDREN_CARDINALITY", "KEY0", "MEMBER_VALUE"
            });
        }

        /// <summary>
        /// Builds a set expression, wraps it in a named set and selects at most maxMemberCount
        /// members with an empty axis 1, so no cell values are computed. Level
        /// "[Geo].[City].[City]" gives "[Geo].[City].[City].AllMembers"; parent
        /// "[Geo].[City].&amp;[5]" with no filter gives
        /// "ADDCALCULATEDMEMBERS([Geo].[City].&amp;[5].Children)".
        /// </summary>
        private IEnumerable<IPelvazoMember> GetMembers(string hierarchyUniqueName, string parentUniqueName, bool isMember,
            int maxMemberCount, Search search)
        {
            if (string.IsNullOrEmpty(hierarchyUniqueName))
            {
                throw new ArgumentNullException(nameof(hierarchyUniqueName));
            }

            if (string.IsNullOrEmpty(parentUniqueName))
            {
                throw new ArgumentNullException(nameof(parentUniqueName));
            }

            string membersOrChildren = isMember ? "Children" : "AllMembers";

            StringBuilder expressionString = new StringBuilder();
            // Calculated members are added only for child listings without a filter text. A
            // filtered search never includes them.
            bool addCalcMembers = isMember && (search?.Filter).IsNullOrEmpty();
            if (addCalcMembers)
            {
                expressionString.Append("ADDCALCULATEDMEMBERS(");
            }

            if (search != null && !string.IsNullOrEmpty(search.Filter))
            {
                ApplyFilter(expressionString, parentUniqueName, membersOrChildren, hierarchyUniqueName, search);
            }
            else
            {
                expressionString.Append(parentUniqueName + "." + membersOrChildren);
            }

            if (addCalcMembers)
            {
                expressionString.Append(")");
            }

            var expressionStringValue = expressionString.ToString();
            if (ConnectionInfo.StorageEngine == StorageEngine.Tabular)
            {
                // On tabular storage the expression is wrapped in FILTER to drop members whose
                // Name is empty, and this wrapping goes outside any ADDCALCULATEDMEMBERS.
                expressionStringValue = FilterUnknownMembersForTabular(hierarchyUniqueName, expressionStringValue);
            }

            StringBuilder mdx = new StringBuilder();
            // The set is defined inside a single-quoted literal, so single quotes are doubled. A
            // filter "O'Neil" ends up as "O''Neil" in the MDX.
            mdx.Append($"WITH SET FilteredMembers AS '{EscapeSingleQuotes(expressionStringValue)}'\n");
            mdx.Append("SELECT {Head(");
            mdx.Append("FilteredMembers");
            // maxMemberCount is inserted as its decimal text as the Head count.
            mdx.Append(", " + maxMemberCount + ")}\n");

            mdx.Append("PROPERTIES MEMBER_TYPE, HIERARCHY_UNIQUE_NAME, PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY, KEY0, MEMBER_VALUE\n");
            mdx.Append("ON 0,\n");
            mdx.Append("{} ON 1\n");
            mdx.Append($"FROM [{CubeDefName}]\n");
            mdx.Append("CELL PROPERTIES CELL_ORDINAL\n");

            CellSet results = ExecuteTest(mdx.ToString());
            // An empty axis, or a first tuple with no members, gives an empty list instead of
            // building members.
            if (!results.Axes[0].Set.Tuples.None() && !results.Axes[0].Set.Tuples[0].Members.None())
            {
                return results.Axes[0].Set.Tuples.Cast<Tuple>()
                    .Select(t => new AdomdMemberFactory(this).BuildMember(t.Members[0])).ToList();
            }

            return new List<IPelvazoMember>();
        }

        /// <summary>
        /// "[Geo].[City].[City].AllMembers" becomes "FILTER([Geo].[City].[City].AllMembers,
        /// [Geo].[City].CurrentMember.Name &lt;&gt; \"\" )".
        /// </summary>
        private static string FilterUnknownMembersForTabular(string hierarchyUniqueName, string expressionString)
        {
            return "FILTER(" + expressionString + ", " +
                   hierarchyUniqueName + ".CurrentMember.Name <> \"\" )";
        }

        /// <summary>
        /// Appends "Filter(set,\n condition)", with a condition that compares captions in lower
        /// case, so every match ignores case.
        /// </summary>
        private static void ApplyFilter(StringBuilder commandText, string parentUniqueName, string membersOrChildren,
            string hierarchyUniqueName, Search search)
        {
            // Doubles double quotes so the text fits inside an MDX string literal. This overwrites
            // search.Filter on the caller's object, which keeps the escaped text afterwards.
            search.Filter = search.Filter.Replace("\"", "\"\"");
            commandText.Append("Filter(" + parentUniqueName + "." + membersOrChildren + ",\n");

            switch (search.FilterType)
            {
                case FilterType.StartsWith:
                    // INSTR is 1-based, so a result of 1 means the caption begins with the filter
                    // text.
                    commandText.Append("INSTR(LCASE(" +
                                   hierarchyUniqueName + ".CurrentMember.MEMBER_CAPTION), LCASE(\"" + search.Filter +
                                   "\")) = 1");
                    break;
                case FilterType.Contains:
                    commandText.Append("INSTR(LCASE(" +
                                   hierarchyUniqueName + ".CurrentMember.MEMBER_CAPTION), LCASE(\"" + search.Filter +
                                   "\")) <> 0");
                    break;
                case FilterType.Equals:
                    commandText.Append("LCASE(" + hierarchyUniqueName +
                                   ".CurrentMember.MEMBER_CAPTION) = LCASE(\"" + search.Filter + "\")");
                    break;
                // Requires the filter's first occurrence to end at the caption's last character.
                // Caption "Alpha" with filter "ha": INSTR gives 4, and 4 + (2 - 1) = 5 equals Len,
                // so it matches.
                case FilterType.EndsWith:
                    commandText.Append(
                        $"INSTR(LCASE({hierarchyUniqueName}.CurrentMember.MEMBER_CAPTION), LCASE(\"{search.Filter}\")) > 0 AND INSTR(LCASE({hierarchyUniqueName}.CurrentMember.MEMBER_CAPTION), LCASE(\"{search.Filter}\")) + {search.Filter.Length - 1} = Len(LCASE({hierarchyUniqueName}.CurrentMember.MEMBER_CAPTION))");
                    break;
                // Any other FilterType adds no condition, leaving only the Filter( prefix and the
                // closing parenthesis.
                default:
                    break;
            }

            commandText.Append(")");
        }

        /// <summary>
        /// Doubles single quotes for text placed inside a single-quoted MDX literal.
        /// </summary>
        private static string EscapeSingleQuotes(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps the text as UncachedCellSetMdx and forwards it, so two nested telemetry scopes are
        /// opened. The original caller is forwarded, so the inner scope records it rather than
        /// "Execute".
        /// </summary>
        public IPelvazoCellSet Execute(string mdxQuery, GarmeFen.Resources.CubeQueryDetails details, [CallerMemberName] string caller = "")
        {
            using ITelemetryClientTrackDependencyContext scope =
                bcu.TrackDependency("MdxQuery", caller, "Execute(string)");
            IPelvazoCellSet result = Execute(new UncachedCellSetMdx(mdxQuery), details, caller);
            scope.Result = true;
            return result;
        }

        /// <summary>
        /// The telemetry scope covers the timed call, and Result is set to true only when it
        /// returns without throwing.
        /// </summary>
        public IPelvazoCellSet Execute(IMdx<IPelvazoCellSet> mdxQuery, GarmeFen.Resources.CubeQueryDetails details,
            [CallerMemberName] string caller = "")
        {
            using ITelemetryClientTrackDependencyContext scope =
                bcu.TrackDependency("MdxQuery", caller, "Execute(IMdx)");
            IPelvazoCellSet result = GetTimedCellSetResult(mdxQuery, details, caller);
            scope.Result = true;
            return result;
        }

        /// <summary>
        /// Long-running logging happens only when details is not null, using the server connection
        /// timeout as the threshold input. A query that throws skips logging, because the stopwatch
        /// is never stopped and read.
        /// </summary>
        private IPelvazoCellSet GetTimedCellSetResult(IMdx<IPelvazoCellSet> mdxQuery, GarmeFen.Resources.CubeQueryDetails details,
            [CallerMemberName] string caller = "")
        {
            Stopwatch sw = Stopwatch.StartNew();

            var result = mdxQuery.GetResult(bcs, caller);

            sw.Stop();
            if (details is not null)
            {
                bcv.LogIfLongRunning(sw.Elapsed, ConnectionInfo.ServerConnectionInfo.Timeout, details);
            }

            return result;
        }

        /// <summary>
        /// Builds a CacheableKpiMdx whose QueryCache sits on a NullCacheManager, and runs it
        /// through bcs.
        /// </summary>
        public IKpiResult ExecuteKpi(string mdxQuery, NumberFormat desiredFormat, [CallerMemberName] string caller = "")
        {
            return new CacheableKpiMdx(mdxQuery, desiredFormat, new QueryCache(new NullCacheManager(), ConnectionInfo)).GetResult(bcs, caller);
        }

        /// <summary>
        /// Runs an already built KPI query through bcs with the caller's name.
        /// </summary>
        public IKpiResult ExecuteKpi(CacheableKpiMdx mdxQuery, [CallerMemberName] string caller = "")
        {
            return mdxQuery.GetResult(bcs, caller);
        }

        /// <summary>
        /// Defines two calculated measures, the child count and IsLeaf, and reads them as cells 0
        /// and 1. The "{{" and "}}" are plain string text, not format escapes, so the MDX contains
        /// a set nested in a set.
        /// </summary>
        public IsLeafResult GetIsLeaf(string memberUniqueName)
        {
            string mdx =
                "WITH MEMBER [Measures].[ChildrenCount] AS COUNT(" + memberUniqueName + ".Children)\r\nMEMBER [Measures].[IsLeaf] AS IsLeaf(" +
                memberUniqueName + ")\r\n\r\nSELECT {{[Measures].[ChildrenCount], [Measures].[IsLeaf]}} ON 0\r\nFROM [" + ConnectionInfo.CubeName
                + "]";

            var results = ExecuteTest(mdx);

            // The child count is unboxed as int, so the cell must hold a boxed int.
            var isLeaf = new IsLeafResult() { ChildCount = (int)results.Cells[0].Value };
            // IsLeaf may come back as a number or as a bool. A value of 1 gives true. A bool true
            // prints "True", fails the int parse and is unboxed as bool instead.
            if (int.TryParse(results.Cells[1].Value.ToString(), out int value))
            {
                isLeaf.IsLeaf = value == 1;
            }
            else
            {
                isLeaf.IsLeaf = (bool)results.Cells[1].Value;
            }

            return isLeaf;
        }

        /// <summary>
        /// For each input member, Generate takes the first leaf among its descendants, keeping
        /// duplicates through ALL. The axis also adds the member one position after the first of
        /// those leaves. With 3 inputs and 4 returned values, the first 3 become FirstLeafValues
        /// and the 4th becomes FirstLeafNextSiblingValue; with 3 returned, it stays null.
        /// </summary>
        public LeafValueResult GetDateMemberFirstLeafValues(IEnumerable<string> memberUniqueNames)
        {
            // Names are joined one per line with commas inside the literal braces of the
            // HigherLevelMembers set.
            var memberCollection = memberUniqueNames.Select(EscapeSingleQuotes).Join(',' + Environment.NewLine);
            string mdx =
@"WITH
SET [HigherLevelMembers] AS {{
" + memberCollection + @"
}}
SET [LeafMembers] AS {{
Generate([HigherLevelMembers] AS InputSet, {{Descendants(InputSet.Current,,LEAVES).ITEM(0) }}, ALL)
}}

SELECT {{ [LeafMembers], [LeafMembers].ITEM(0).LAG(-1) }}
DIMENSION PROPERTIES MEMBER_VALUE
ON 0,
{{ null }} on 1
FROM [" + ConnectionInfo.CubeName + "]";

            var results = ExecuteTest(mdx);

            // Reads each tuple's MEMBER_VALUE property in axis order and converts it to text.
            var resultList = results.Axes[0].Set.Tuples.Cast<Tuple>()
                .Select(t => t.Members[0].MemberProperties["MEMBER_VALUE"].Value)
                .Select(MemberToDateString)
                .ToList();

            // Enumerates memberUniqueNames a second time for the count, after the join above.
            var hasNextSiblingForLastLeaf = resultList.Count > memberUniqueNames.Count();

            return new LeafValueResult()
            {
                FirstLeafValues = resultList.SkipLast(hasNextSiblingForLastLeaf ? 1 : 0).ToList(),
                FirstLeafNextSiblingValue = hasNextSiblingForLastLeaf ? resultList.Last() : null
            };
        }

        /// <summary>
        /// Null stays null. DateTime values are formatted through the ToString overload that takes
        /// CurrentCultures.Cube, and any other value uses its own ToString.
        /// </summary>
        private static string MemberToDateString(object dateValue)
        {
            if (dateValue is null)
            {
                return null;
            }

            if (dateValue is DateTime asDate)
            {
                return asDate.ToString(CurrentCultures.Cube);
                
            }

            return dateValue.ToString();
        }

        /// <summary>
        /// Exists returns the members of the target level that co-exist with the date member, and
        /// the first one is built into a member. Null when the axis is empty. The cube name is
        /// stripped of brackets and re-wrapped, so "[Sales]" and "Sales" both become "[Sales]".
        /// </summary>
        public IPelvazoMember GetMemberForDate(string targetLevelUniqueName, string dateMemberUniqueName)
        {
            string mdx =
                $"SELECT Exists({targetLevelUniqueName}, {dateMemberUniqueName}) on 0 FROM [{(ConnectionInfo.CubeName).Trim('[', ']')}]";

            // Take(1) limits reading to axis 0, the only axis the query defines.
            return ExecuteTest(mdx).Axes.Cast<Axis>().Take(1).SelectMany(a => a.Positions.Cast<Position>())
                .SelectMany(p => p.Members.Cast<Member>()).Select(m => new AdomdMemberFactory(this).BuildMember(m)).FirstOrDefault();
        }
    }
}
