/*
 * Splits a link template into literal and token segments. InnerBuildSegments walks the regex
 * matches lazily. It yields the text before the first token, then each resolved token followed by
 * the text up to the next match or the end. ResolveToken looks each token name up in the mappings
 * and passes mapped columns to the caller's callback. BuildSegments then drops segments that have
 * no literal, no column reference and no key flag, which removes the empty literals this walk
 * produces.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Text;

namespace ObmeDor.Core.Analytics;

/// <summary>
/// Parses a named-token link template into ordered segments.
/// </summary>
public static class LinkSegmentBuilder
{
    /// <summary>
    /// Splits <paramref name="namedTemplate"/> at <c>{TokenName}</c> boundaries and resolves each
    /// token via <paramref name="mappings"/> using <paramref name="resolveToken"/>.
    /// </summary>
    public static IReadOnlyList<LinkTemplateSegment> BuildSegments(
        string                                           namedTemplate,
        IReadOnlyDictionary<string, ILocalColumnReference> mappings,
        Func<ILocalColumnReference, LinkTemplateSegment>               resolveToken )
        => InnerBuildSegments( namedTemplate, mappings, resolveToken )
          .Where( s => s.Literal.IsNotEmpty() || s.ColumnRef != null || s.IsKey )
          .ToArray();

    private static IEnumerable<LinkTemplateSegment> InnerBuildSegments(
        string                                           namedTemplate,
        IReadOnlyDictionary<string, ILocalColumnReference> mappings,
        Func<ILocalColumnReference, LinkTemplateSegment>               resolveToken )
    {
        var match = NamedLinkTemplateConverter.TokenRegex.Match( namedTemplate );

        if ( !match.Success )
        {
            // With no tokens, the whole template becomes one literal; an empty template yields an
            // empty literal that the filter then removes.
            yield return LinkTemplateSegment.FromLiteral( namedTemplate );

            yield break;
        }

        // This is empty when the template starts with a token.
        yield return LinkTemplateSegment.FromLiteral( namedTemplate[ ..match.Index ] );

        while ( match.Success )
        {
            yield return ResolveToken( match.Groups[ "name" ].Value, mappings, resolveToken );

            // The end of the current token is saved before NextMatch replaces match, because it is
            // where the following literal begins.
            var next = match.Index + match.Length;
            match = match.NextMatch();

            // For "{a}x{b}" this yields "", token a, "x", token b and "". The two empty literals
            // are filtered out by BuildSegments.
            yield return LinkTemplateSegment.FromLiteral(
                namedTemplate[ next..( match.Success ? match.Index : namedTemplate.Length ) ] );
        }
    }

    private static LinkTemplateSegment ResolveToken(
        string                                           tokenName,
        IReadOnlyDictionary<string, ILocalColumnReference> mappings,
        Func<ILocalColumnReference, LinkTemplateSegment>               resolveToken )
    {
        if ( !mappings.TryGetValue( tokenName, out var columnRef ) )

            // Unmapped token: emit as literal.
            return LinkTemplateSegment.FromLiteral( $"{{{tokenName}}}" );

        // A mapped token is turned into a segment by the caller's callback, so the callback
        // decides the segment's shape.
        return resolveToken( columnRef );
    }
}
