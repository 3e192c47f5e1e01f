/*
 * Carries an optional disabled-on condition tree and a deprecation flag.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.DataSource;

[UsedInTypeScript]
public record SourceQueryOptions(Maybe<DisabledOnExpressionViewModel> DisableOn, bool IsDeprecated);
