/*
 * Covers four separate pieces around a model's TableauOptions, TableauReaderCredentials and server
 * connection. These are how TableauRefreshTypeJudge picks a refresh type, what the model upgrade
 * chain adds to an old model, how SetTableauProjectCommand changes and reverts the saved project,
 * and when a model counts as connected. The tests share static state (the encryption key provider,
 * ResourceTypeInfoManager and feature switch overrides), and each test sets what it needs itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Tableau;
using GarmeFen.Core.Localization;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Models;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Cryptography;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class TableauTests
    {
        // The judge names the process's load types as the built ProcessDataLoadType has them: a regular (Default) run
        // takes the pipeline's default incremental type, a quick run its quick type, a full refresh always refreshes all.
        [Fact]
        public void The_refresh_type_judge_appends_only_when_the_runs_incremental_type_is_add_only()
        {
            // Under the rule above, Add is the regular run's type and AddAndUpdate the quick
            // run's. So only a Default run is add-only, and a Quick run comes back Full.
            var pipeline = Mock.Of<IPipeline>();
            var configuration = Mock.Of<IDerivedIncrementalLoadTypeConfiguration>(c =>
                c.Get(pipeline) == new IncrementalLoadTypeConfiguration(IncrementalLoadType.Add, IncrementalLoadType.AddAndUpdate));
            var judge = new TableauRefreshTypeJudge(configuration);
            var lastRefresh = new DateTime(2024, 5, 1, 10, 0, 0);
            // Every timestamp set here is earlier than lastRefresh, so across the asserts below
            // only the load type and the lastRefresh value vary.
            var created = new Dictionary<IPipeline, WarehouseCreatedTimestamps>
            {
                [pipeline] = new WarehouseCreatedTimestamps(new[] { lastRefresh.AddHours(-2) }, lastRefresh.AddHours(-1), lastRefresh.AddDays(-1), null)
            };

            Assert.Equal(RefreshType.AddOnlyIncremental, judge.RefreshType(pipeline, ProcessDataLoadType.Default, lastRefresh, created).ProcessType);
            Assert.Equal(RefreshType.Full, judge.RefreshType(pipeline, ProcessDataLoadType.Quick, lastRefresh, created).ProcessType);
            Assert.Equal(RefreshType.Full, judge.RefreshType(pipeline, ProcessDataLoadType.FullRefresh, lastRefresh, created).ProcessType);
            // Without a last refresh time, even a Default run comes back Full.
            Assert.Equal(RefreshType.Full, judge.RefreshType(pipeline, ProcessDataLoadType.Default, null, created).ProcessType);
        }

        // A V2018P3 model goes through the chain's steps up to V2019P2 in the order ResourceUpgradeExtensions runs them.
        [Fact]
        public void An_old_model_gets_the_default_Tableau_project_and_reader_credentials_from_the_upgrade_chain()
        {
            // The upgrade steps write an encrypted reader password, which is decrypted below with
            // this same provider, so the key must be set before they run.
            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("test key");
            // Keeps the upgraders whose range lies within V2018P3 to V2019P3 and orders them by
            // target version. The assert pins the chain to exactly three steps.
            var steps = ModelResourceUpgraderProvider.Upgraders
                .Where(u => u.FromVersion >= ModelResourceVersion.V2018P3 && u.ToVersion <= ModelResourceVersion.V2019P3)
                .OrderBy(u => u.ToVersion)
                .ToList();
            Assert.Equal(new[] { ModelResourceVersion.V2019P1, ModelResourceVersion.V2019P2, ModelResourceVersion.V2019P3 }, steps.Select(u => u.ToVersion));

            var serializer = new CompressedJsonObjectSerializer();
            // A bare SModel with just an id, stored as the upgraders read it: compressed JSON
            // inside the JsonString element of a Resource element.
            var model = new JsonObjectSerializer().Deserialize("{\"$type\":\"ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel\",\"Id\":\"" + Guid.NewGuid() + "\"}");
            var resource = new XElement("Resource", new XElement("JsonString", serializer.Serialize(model)));
            // Only the first two steps run, taking the model to V2019P2; the V2019P3 step is left
            // out.
            foreach (var step in steps.Take(2))
                step.Upgrade(resource, null, null);

            var upgraded = serializer.Deserialize(resource.Element("JsonString").Value);
            Assert.Equal("Default", upgraded.ValueAs<JsonObject>("TableauOptions").ValueAs<string>("ProjectName"));
            var credentials = upgraded.ValueAs<JsonObject>("TableauReaderCredentials");
            Assert.Equal("TableauSqlUser", credentials.ValueAs<string>("Username"));
            // Only the length is checked after decrypting, because the test does not fix the
            // password's value.
            Assert.Equal(20, credentials.ValueAs<string>("Password").Decrypt(EncryptionSettingsProvider.KeyProvider).Length);
        }
    
        // The Tableau panel's project field: the command sets it through the view model, the model keeps it in its saved
        // state, and Revert restores the project the model had.
        [Fact]
        public void The_set_Tableau_project_command_changes_the_models_saved_project()
        {
            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("test key");
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
            var resource = new ModelResource { Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
            // The binder sets TableauProjectName on the view model, which writes through to
            // resource.Data.
            var command = new SetTableauProjectCommand(new PelvazoPropertyBinder(), new TableauViewModel(resource))
            {
                PropertyName = nameof(TableauViewModel.TableauProjectName),
                PropertyValue = "Finance"
            };

            command.Execute();
            // A round trip through ModelJsonDataSerializer shows the project is held in the saved
            // state, not just the view model, and that the reader password survives it unchanged.
            var loaded = ModelJsonDataSerializer.Instance.Deserialize(ModelJsonDataSerializer.Instance.Serialize(resource.Data));
            Assert.Equal("Finance", (string)loaded.TableauOptions.ProjectName);
            Assert.Equal(resource.Data.TableauReaderCredentials.Password, loaded.TableauReaderCredentials.Password);

            // Revert puts back "Default", the project the fresh ModelState had before the command
            // ran.
            command.Revert();
            Assert.Equal("Default", (string)resource.Data.TableauOptions.ProjectName);
        }

        // A model has a Tableau connection when its model server (as saved) holds one and the Tableau switch is on.
        [Fact]
        public void A_model_has_a_Tableau_connection_only_when_its_server_holds_one_and_the_switch_is_on()
        {
            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("test key");
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
            var serializer = MicrosoftModelServerJsonDataSerializer.Instance;
            // Each server state is serialized and read back so the judge sees the connection as it
            // would be stored. The tableau argument is None for the server without one.
            ModellerResource<IModelServer> Server(Maybe<TableauServerConnection> tableau) => new MicrosoftModelServerResource
            {
                Data = serializer.Deserialize(serializer.Serialize(new ModelServerState(new NullCubeServerState(), new ProvisionedMsSqlServerWarehouseServerState(), tableau)))
            };
            var withTableau = Mock.Of<IModelResourceBase>();
            var withoutTableau = Mock.Of<IModelResourceBase>();
            var serverWithTableau = Server(new TableauServerConnection("https://tableau.local", "admin", "secret", new SiteName("sales"))).Maybe();
            var serverWithoutTableau = Server(Maybe.None<TableauServerConnection>()).Maybe();
            var resolver = Mock.Of<IModelServerResourceResolver>(r =>
                r.ResolveFor(withTableau) == serverWithTableau && r.ResolveFor(withoutTableau) == serverWithoutTableau);
            var judge = new ModelResourceHasTableauConnectionJudge(resolver);

            // With no override the switch is off, so even a model whose server holds a connection
            // counts as having none.
            Assert.False(judge.HasTableauConnection(withTableau));
            // The override is process-wide, so the finally block clears it to keep later tests on
            // the default.
            FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p => p.GetOverride(ModellerCoreSwitch.Tableau.Key) == true));
            try
            {
                Assert.True(judge.HasTableauConnection(withTableau));
                Assert.False(judge.HasTableauConnection(withoutTableau));
                // ConnectionInfo reads the site name off the same resolved server. Or yields an
                // empty site when there is no connection, which would fail this check.
                Assert.Equal("sales", (string)new TableauConnectionInfoProvider(resolver).ConnectionInfo(withTableau).Select(c => c.SiteName).Or(new SiteName("")));
            }
            finally
            {
                FeatureSwitchOverrides.SetOverrideProvider(null);
            }
        }
    }
}
