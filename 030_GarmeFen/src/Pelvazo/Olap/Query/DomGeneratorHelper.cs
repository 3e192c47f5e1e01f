/*
 * Extension helpers that build MDX DOM objects for callers. Single objects are wrapped into
 * functions, negations, quoted strings or subtractions. Sequences of objects are combined into one
 * parenthesised cross join, AND or OR chain, or into a set. Each builder creates new DOM objects
 * through fluent calls and keeps no state.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Text;
using Pelvazo.Collections;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;

namespace Pelvazo.Olap.Query
{
    public static class DomGeneratorHelper
    {
        /// <summary>
        /// The hierarchy name becomes a dimension Member inside a Tuple, which is set as the prefix
        /// member of a CurrentMember function.
        /// </summary>
        public static MdxFunction BuildCurrentMember(this string hierarchy)
        {
            return new MdxFunction(FunctionName.CurrentMember).PrefixMember(new Tuple().Member(new Member().Dimension(hierarchy)));
        }

        public static MdxFunction BuildMembers(this IMdxObject mdxObject)
        {
            return new MdxFunction(FunctionName.Members).PrefixMember(new Tuple().Member(mdxObject));
        }

        public static IMdxObject NotOperation(this IMdxObject mdxObject)
        {
            return new Operation().Not(null, mdxObject);
        }

        /// <summary>
        /// Folds from the left, so [a, b, c] becomes Parenthesis(CrossJoin(CrossJoin(a, b), c)). A
        /// single element is only wrapped in parentheses. An empty sequence makes
        /// Enumerable.Aggregate throw InvalidOperationException, so at least one part is required,
        /// and the same holds for the AND and OR forms below.
        /// </summary>
        public static IMdxObject AggregateWithCrossJoin(this IEnumerable<IMdxObject> mdxObjects)
        {
            return new Parenthesis(mdxObjects.Aggregate((IMdxObject aggregate, IMdxObject next) => new Operation().CrossJoin(aggregate, next)));
        }

        public static IMdxObject AggregateWithAnd(this IEnumerable<IMdxObject> mdxObjects)
        {
            return new Parenthesis(mdxObjects.Aggregate((IMdxObject aggregate, IMdxObject next) => new Operation().And(aggregate, next)));
        }

        public static IMdxObject AggregateWithOr(this IEnumerable<IMdxObject> mdxObjects)
        {
            return new Parenthesis(mdxObjects.Aggregate((IMdxObject aggregate, IMdxObject next) => new Operation().Or(aggregate, next)));
        }

        /// <summary>
        /// Adds the parts to a single MdxSet in enumeration order; unlike the folds, an empty
        /// sequence yields an empty set.
        /// </summary>
        public static MdxSet AggregateWithConcat(this IEnumerable<IMdxObject> parts)
        {
            MdxSet set = new MdxSet();
            parts.ForEach(mdxSet => set.MdxObject(mdxSet));
            return set;
        }

        // The forms SubtotalDomGenerator calls: the parts one by one.
        public static IMdxObject AggregateWithCrossJoin(params IMdxObject[] mdxObjects) => AggregateWithCrossJoin((IEnumerable<IMdxObject>)mdxObjects);

        /// <summary>
        /// The cast to IEnumerable is needed: without it, an array argument binds to this params
        /// overload again and the call recurses forever.
        /// </summary>
        public static IMdxObject AggregateWithAnd(params IMdxObject[] mdxObjects) => AggregateWithAnd((IEnumerable<IMdxObject>)mdxObjects);

        public static IMdxObject AggregateWithOr(params IMdxObject[] mdxObjects) => AggregateWithOr((IEnumerable<IMdxObject>)mdxObjects);

        public static MdxSet AggregateWithConcat(params IMdxObject[] parts) => AggregateWithConcat((IEnumerable<IMdxObject>)parts);

        /// <summary>
        /// Forwards through the same IEnumerable cast so that this overload does not call itself.
        /// </summary>
        public static IMdxObject MdxExtract(this IMdxObject axisMdx, params string[] innerSummaryHierarchies) => MdxExtract(axisMdx, (IEnumerable<string>)innerSummaryHierarchies);

        /// <summary>
        /// Not an extension method, so it must be called as DomGeneratorHelper.MdxSum(obj).
        /// </summary>
        public static IMdxObject MdxSum(IMdxObject mdxObject)
        {
            return new MdxFunction(FunctionName.Sum).Parameter(mdxObject);
        }

        /// <summary>
        /// The axis expression is always the first parameter, followed by one dimension Member per
        /// hierarchy name. For example, axis plus "[A]" and "[B]" gives an Extract with three
        /// parameters.
        /// </summary>
        public static IMdxObject MdxExtract(this  IMdxObject axisMdx, IEnumerable<string> innerSummaryHierarchies)
        {
            const FunctionName extract = FunctionName.Extract;
            List<IMdxObject> mdxObjects = new List<IMdxObject>() { axisMdx };
            mdxObjects.AddRange(innerSummaryHierarchies.Select(h=>new Member().Dimension(h)));
            return new MdxFunction(extract, mdxObjects);
        }

        public static QuotedExpression AsQuotedExpression(this string input)
        {
            return new QuotedExpression(new MdxString(input));
        }
        
        /// <summary>
        /// Passes the double quote explicitly; AsQuotedExpression uses the quote chosen by the
        /// single-argument constructor.
        /// </summary>
        public static QuotedExpression AsDoubleQuotedExpression(this string input)
        {
            return new QuotedExpression("\"", new MdxString(input));
        }

        public static MdxFunction WithFunction(this IMdxObject mdxObject, FunctionName functionName)
        {
            return new MdxFunction(functionName).PrefixMember(new Tuple().Member(mdxObject));
        }

        /// <summary>
        /// The integer becomes a Number through ToPlainString and is the right-hand operand of a
        /// "-" Operation.
        /// </summary>
        public static Operation Subtract(this IMdxObject mdxObject, int value)
        {
            return new Operation("-", mdxObject, new Number(value.ToPlainString()));
        }
    }
}
