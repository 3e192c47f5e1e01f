/*
 * Declares a column settings type that adds no members to UpdatingOutputColumnSettings, so all of
 * its behaviour comes from that base class.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Cryptography;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers {
    public class ClassificationPassThroughColumnSettings : UpdatingOutputColumnSettings {
        #region Constructors
        /// <summary>
        /// Passes only the column id to the base, so the update options are whatever that base
        /// constructor sets.
        /// </summary>
        public ClassificationPassThroughColumnSettings(ColumnId columnId) : base(columnId) { }

        /// <summary>
        /// Forwards the update options and the column id to the base unchanged.
        /// </summary>
        public ClassificationPassThroughColumnSettings(ColumnUpdateOptions options, ColumnId columnId) : base(options, columnId) {}

        #endregion
    }
}
