/*
 * Exposes a labeled option list wrapped in Maybe, so the list may be absent.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.DataSource.Options;

namespace ObmeDor.UI.DataSourceMetadata;

public interface ISafeLazyLabeledOptionProvider {
    Maybe<IReadOnlyList<LabeledOption>> Options { get; }
}
