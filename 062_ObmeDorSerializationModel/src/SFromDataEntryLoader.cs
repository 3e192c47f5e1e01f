/*
 * Loader whose rows come inline as lists of typed cells, described by its column list. It also
 * holds override settings and default and quick incremental load types.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SFromDataEntryLoader : SLoader
    {
        public required List<List<SDataEntryCell>> Data { get; set; }

        /// <summary>
        /// Init-only, so it can be assigned only during object initialization.
        /// </summary>
        public required SFromSourceLoaderOverrideSettings OverrideSettings
        {
            get;
            init;
        }

        public required SIncrementalLoadType DefaultIncrementalType { get; set; }
        public required SIncrementalLoadType QuickIncrementalType { get; set; }
        public required List<SDataEntryLoaderColumn> Columns { get; set; } = [];
    }
}
