/*
 * Converts a FullJobProgressViewModel to and from the JSON snapshot stored in a SimpleRecord. In
 * both directions it goes through the SFullJobProgressModel shape, so a change to either type must
 * keep them matching.
 */
using System.Xml.Serialization;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Primitives;
using Pelvazo.Reflection;
using Pelvazo.Serialization;
using Pelvazo.Text;
using GarmeFen.Core.Persistence.Sql;
using System.Text.Json.Serialization;
using ObmeDor.UI.Resources;
using Pelvazo.Cryptography;

namespace ObmeDor.UI.Helper
{
    public static class SimpleProgressLogSerializer
    {
        public static string SerializeFullSnapshot(FullJobProgressViewModel fullJobProgressViewModel)
        {
            var model = SFullJobProgressModel.Create(fullJobProgressViewModel);
            return model.PelvazoToPersistedJson();
        }

        public static FullJobProgressViewModel DeserializeFullSnapshot(SimpleRecord simpleRecord)
        {
            // Parse or mapping errors are not caught here.
            // SimpleProgressLogProvider.DeserializeSafe catches them, logs them and returns null.
            var model = simpleRecord.FullSnapshot.PelvazoFromPersistedJson<SFullJobProgressModel>();
            var viewModel = model.ToViewModel();
            return viewModel;
        }
    }
}
