/*
 * Builds immutable getters and setters over the XElement tree of a workbook document held in
 * FSharp.Data XmlElement wrappers. Each lens is a tuple of a getter and a curried setter (value,
 * then current element), and each setter returns a fresh element built from a deep copy, leaving
 * the caller's element as it was. A prism has a getter that yields an F# option, and its setter
 * only changes the element when the target already exists. The private helpers do the
 * copy-and-edit work and chain lenses, prisms and array/list conversions so a caller can reach,
 * for example, the datasource elements of a workbook in one step. The nested classes are stateless
 * singleton function objects, and their static lens properties are built in declaration order from
 * members declared above them.
 */
using System;
using System.Xml.Linq;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using ElementFunc = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>;
using ElementUpdate = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>;
using ElementsUpdate = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>;
using OptionalElementFunc = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>;
using OptionalTextFunc = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<string>>;
using ChildLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using OptionalChildLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using ChildPrism = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using ChildrenLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using ChildrenPrism = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement[]>>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using ChildrenListLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Collections.FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using ChildrenListIso = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], Microsoft.FSharp.Collections.FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharp.Data.Runtime.BaseTypes.XmlElement[]>>;
using TextLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using OptionalTextLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<string>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using TextPrism = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<string>>, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using OptionalIntegerLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<int>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<int>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using OptionalDecimalLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<decimal>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<decimal>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;
using OptionalBooleanLens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpOption<bool>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<bool>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;

namespace ObmeDor.Tableau
{
    internal static partial class PublishedWorkbook
    {
        /// <summary>
        /// Every setter starts here. The XElement copy constructor deep-copies attributes and
        /// descendants, so later edits touch only the returned wrapper and never the element the
        /// caller passed in.
        /// </summary>
        private static XmlElement Copy(XmlElement element)
        {
            // The new XElement has no parent, so replacing or removing its children cannot reach
            // back into the caller's document.
            return XmlElement.Create(new XElement(element.XElement));
        }

        /// <summary>
        /// Replaces the child found by name in place, so it keeps its position among its siblings.
        /// The lookup runs on the copy rather than the original, because calling ReplaceWith on the
        /// original's child would edit the caller's tree.
        /// </summary>
        private static XmlElement SetChild(string name, XmlElement newValue, XmlElement currentObject)
        {
            // The copy is taken first so that the child found on the next line belongs to the
            // copy.
            var updated = Copy(currentObject);
            XmlRuntime.GetChild(updated, name).XElement.ReplaceWith(newValue.XElement);
            return updated;
        }

        /// <summary>
        /// Handles four cases, with None seen as null in C#. None over an absent child returns the
        /// same instance without copying. Some over an absent child appends it as the last child.
        /// None over a present child removes it, and Some over a present child replaces it where it
        /// stands. getChild is called once on the original to choose the case and again on the copy
        /// to find the node to edit, so it must be a pure lookup that finds the matching child in
        /// both trees.
        /// </summary>
        private static XmlElement SetOptionalChild(FSharpOption<XmlElement> newValue, XmlElement currentObject, Func<XmlElement, FSharpOption<XmlElement>> getChild)
        {
            // The presence test reads the original, so the no-op case below costs no copy.
            if (getChild(currentObject) == null)
            {
                if (newValue == null)
                {
                    // Both sides are absent, so the caller gets back its own instance.
                    return currentObject;
                }
                var extended = Copy(currentObject);
                // Add puts the new child after every existing child, so an optional child created
                // this way always lands at the end.
                extended.XElement.Add(newValue.Value.XElement);
                return extended;
            }

            var updated = Copy(currentObject);
            // GetValue cannot meet None here, since the original had the child and the copy has
            // the same structure.
            var child = OptionModule.GetValue(getChild(updated));
            if (newValue == null)
            {
                // Removing the child from the copy drops it from the returned element only.
                child.XElement.Remove();
            }
            else
            {
                // ReplaceWith keeps the new child at the old one's position.
                child.XElement.ReplaceWith(newValue.Value.XElement);
            }
            return updated;
        }

        /// <summary>
        /// Replaces a run of repeated children, which getElements finds, with newValues. With none
        /// existing and none given, the instance comes back unchanged. With none existing, the new
        /// elements are appended to a copy. Otherwise the old ones are removed from a copy and the
        /// new ones appended. Example: a parent with children a, ds, ds, b, where getElements
        /// yields the two ds, set to [x] becomes a, b, x, so the new run always ends up after all
        /// other children.
        /// </summary>
        private static XmlElement SetElements(XmlElement[] newValues, XmlElement currentObject, Func<XmlElement, XmlElement[]> getElements)
        {
            var existing = getElements(currentObject);
            // A null array from getElements does not take this branch and falls through to the
            // remove-and-append path.
            if (existing != null && existing.Length == 0)
            {
                if (newValues != null && newValues.Length == 0)
                {
                    // Returning the same instance lets a composed setter pass an untouched element
                    // back up.
                    return currentObject;
                }
                var extended = Copy(currentObject);
                // Elements are appended in array order, so the order of newValues becomes their
                // document order.
                foreach (var element in newValues)
                {
                    extended.XElement.Add(element.XElement);
                }
                return extended;
            }

            var updated = Copy(currentObject);
            // getElements is called again on the copy so that the nodes removed belong to the
            // copy. It returns an array filled before the loop starts, so removing nodes while
            // iterating does not disturb the iteration.
            foreach (var element in getElements(updated))
            {
                element.XElement.Remove();
            }
            foreach (var element in newValues)
            {
                // Appending after the removals keeps the new run at the end of the parent, as in
                // the example above.
                updated.XElement.Add(element.XElement);
            }
            return updated;
        }

        /// <summary>
        /// A required attribute setter copies on every call, even when the value does not change.
        /// SetAttributeValue creates the attribute when missing and overwrites it when present.
        /// </summary>
        private static XmlElement SetAttribute(string name, string newValue, XmlElement currentObject)
        {
            var updated = Copy(currentObject);
            updated.XElement.SetAttributeValue(XName.Get(name), newValue);
            return updated;
        }

        /// <summary>
        /// currentValue is only tested for None, never compared with newValue. So the only case
        /// that avoids a copy is None over None, while Some over an equal Some still yields a fresh
        /// copy.
        /// </summary>
        private static XmlElement SetOptionalAttribute<T>(string name, FSharpOption<T> newValue, FSharpOption<T> currentValue, XmlElement currentObject)
        {
            // Skipping the copy here lets callers pass the current parsed value cheaply to detect
            // a removal that changes nothing.
            if (newValue == null && currentValue == null)
            {
                return currentObject;
            }
            var updated = Copy(currentObject);
            // A null value makes LINQ to XML remove the attribute, which is how None clears it. A
            // Some value is boxed, and LINQ to XML formats it as attribute text, so decimal, int,
            // bool and string values all pass through this one call.
            updated.XElement.SetAttributeValue(XName.Get(name), newValue == null ? null : (object)newValue.Value);
            return updated;
        }

        /// <summary>
        /// Wraps a C# delegate as an FSharpFunc, so lambdas can be stored in the lens tuples next
        /// to the singleton function classes.
        /// </summary>
        private static FSharpFunc<T, TResult> Function<T, TResult>(Converter<T, TResult> function)
        {
            return FSharpFunc<T, TResult>.FromConverter(function);
        }

        /// <summary>
        /// Curries a two-argument delegate into value =&gt; (object =&gt; object), the shape that
        /// every setter slot in the tuples expects. update only runs once both arguments have been
        /// supplied.
        /// </summary>
        private static FSharpFunc<TValue, FSharpFunc<TObject, TObject>> Update<TValue, TObject>(Func<TValue, TObject, TObject> update)
        {
            return Function<TValue, FSharpFunc<TObject, TObject>>(value => Function<TObject, TObject>(current => update(value, current)));
        }

        /// <summary>
        /// Chains a lens from outer to middle with a lens from middle to inner. Get applies the
        /// outer getter and then the inner one. Set reads the middle from a, writes c into that
        /// middle with the inner setter, and writes the result back into a with the outer setter.
        /// Example: Worksheet.TableOptionalLens set to v on w gives TableSetter(ViewSetter(v)(table
        /// of w))(w), which copies once at each level.
        /// </summary>
        private static Tuple<FSharpFunc<TOuter, TInner>, FSharpFunc<TInner, FSharpFunc<TOuter, TOuter>>> ComposeLens<TOuter, TMiddle, TInner>(
            Tuple<FSharpFunc<TOuter, TMiddle>, FSharpFunc<TMiddle, FSharpFunc<TOuter, TOuter>>> outer,
            Tuple<FSharpFunc<TMiddle, TInner>, FSharpFunc<TInner, FSharpFunc<TMiddle, TMiddle>>> inner)
        {
            // Each call of the setter calls the outer getter again on the value it is given, so no
            // middle value is cached between calls.
            return Tuple.Create(
                Function<TOuter, TInner>(a => inner.Item1.Invoke(outer.Item1.Invoke(a))),
                Update<TInner, TOuter>((c, a) => outer.Item2.Invoke(inner.Item2.Invoke(c).Invoke(outer.Item1.Invoke(a))).Invoke(a)));
        }

        /// <summary>
        /// Chains a lens with a prism. The outer step always yields a middle value, and the inner
        /// getter returns an option that passes through unchanged. The setter leaves the presence
        /// check to inner.Item2, so when the inner target is missing the middle comes back
        /// unchanged but the outer setter still runs and returns a copied outer element.
        /// </summary>
        private static Tuple<FSharpFunc<TOuter, FSharpOption<TInner>>, FSharpFunc<TInner, FSharpFunc<TOuter, TOuter>>> ComposeLensPrism<TOuter, TMiddle, TInner>(
            Tuple<FSharpFunc<TOuter, TMiddle>, FSharpFunc<TMiddle, FSharpFunc<TOuter, TOuter>>> outer,
            Tuple<FSharpFunc<TMiddle, FSharpOption<TInner>>, FSharpFunc<TInner, FSharpFunc<TMiddle, TMiddle>>> inner)
        {
            return Tuple.Create(
                Function<TOuter, FSharpOption<TInner>>(a => inner.Item1.Invoke(outer.Item1.Invoke(a))),
                Update<TInner, TOuter>((c, a) => outer.Item2.Invoke(inner.Item2.Invoke(c).Invoke(outer.Item1.Invoke(a))).Invoke(a)));
        }

        /// <summary>
        /// Chains a prism with a lens. The getter yields None when the outer prism finds nothing
        /// and otherwise wraps the inner lens's value in Some. The setter returns a itself when the
        /// outer target is absent, so a prism reached this way never creates missing structure.
        /// </summary>
        private static Tuple<FSharpFunc<TOuter, FSharpOption<TInner>>, FSharpFunc<TInner, FSharpFunc<TOuter, TOuter>>> ComposePrismLens<TOuter, TMiddle, TInner>(
            Tuple<FSharpFunc<TOuter, FSharpOption<TMiddle>>, FSharpFunc<TMiddle, FSharpFunc<TOuter, TOuter>>> outer,
            Tuple<FSharpFunc<TMiddle, TInner>, FSharpFunc<TInner, FSharpFunc<TMiddle, TMiddle>>> inner)
        {
            return Tuple.Create(
                Function<TOuter, FSharpOption<TInner>>(a =>
                {
                    var middle = outer.Item1.Invoke(a);
                    // The inner getter runs only on a middle that exists, so it never receives a
                    // missing element.
                    return middle == null ? null : FSharpOption<TInner>.Some(inner.Item1.Invoke(middle.Value));
                }),
                Update<TInner, TOuter>((c, a) =>
                {
                    var middle = outer.Item1.Invoke(a);
                    // The outer getter is evaluated again inside the setter rather than reused
                    // from a get, so the setter always works on the value it was actually given.
                    return middle == null ? a : outer.Item2.Invoke(inner.Item2.Invoke(c).Invoke(middle.Value)).Invoke(a);
                }));
        }

        /// <summary>
        /// Adds a two-way conversion to a lens. Get converts the lens value with iso.Item1, and set
        /// converts the new value back with iso.Item2 before calling the lens setter. The old value
        /// is never read during a set, so the iso must turn a list back into the exact array the
        /// lens expects.
        /// </summary>
        private static Tuple<FSharpFunc<TOuter, TInner>, FSharpFunc<TInner, FSharpFunc<TOuter, TOuter>>> ComposeLensIso<TOuter, TMiddle, TInner>(
            Tuple<FSharpFunc<TOuter, TMiddle>, FSharpFunc<TMiddle, FSharpFunc<TOuter, TOuter>>> lens,
            Tuple<FSharpFunc<TMiddle, TInner>, FSharpFunc<TInner, TMiddle>> iso)
        {
            return Tuple.Create(
                Function<TOuter, TInner>(a => iso.Item1.Invoke(lens.Item1.Invoke(a))),
                Update<TInner, TOuter>((c, a) => lens.Item2.Invoke(iso.Item2.Invoke(c)).Invoke(a)));
        }

        internal static partial class Worksheet
        {
            /// <summary>
            /// Getter for the table child of a worksheet element, found by name through
            /// XmlRuntime.GetChild.
            /// </summary>
            internal static ElementFunc TableGetter { get; } = WorksheetTableGetter.Instance;

            /// <summary>
            /// Setter for the table child. It goes through SetChild, so the replacement keeps the
            /// table's position.
            /// </summary>
            internal static ElementUpdate TableSetter { get; } = WorksheetTableSetter.Instance;

            /// <summary>
            /// Static auto-property initializers run from top to bottom, so TableGetter and
            /// TableSetter must stay above this line. If they were moved below, this tuple would
            /// capture nulls.
            /// </summary>
            internal static ChildLens TableLens { get; } = new ChildLens(TableGetter, TableSetter);

            /// <summary>
            /// Getter for the view child, read relative to whatever element it is given, which is
            /// the table once composed below.
            /// </summary>
            internal static ElementFunc ViewGetter { get; } = WorksheetViewGetter.Instance;

            internal static ElementUpdate ViewSetter { get; } = WorksheetViewSetter.Instance;

            /// <summary>
            /// Pairs the view getter and setter. It is used as the inner lens when composed under
            /// TableLens.
            /// </summary>
            internal static ChildLens ViewLens { get; } = new ChildLens(ViewGetter, ViewSetter);

            /// <summary>
            /// Reads the view child inside the table child. Setting it rebuilds the table with the
            /// new view and then the worksheet with the new table, and both levels are copies.
            /// </summary>
            internal static ChildLens TableOptionalLens { get; } = ComposeLens(TableLens, ViewLens);

            /// <summary>
            /// Full optional lens over the child found by GetOptionalElement. Its setter can add,
            /// replace or remove that child through SetOptionalChild.
            /// </summary>
            internal static OptionalChildLens OptionalElementLens { get; } =
                new OptionalChildLens(WorksheetOptionalGetter.Instance, WorksheetOptionalSetter.Instance);

            /// <summary>
            /// Reads the same optional child as OptionalElementLens, by delegating to its getter at
            /// call time.
            /// </summary>
            internal static OptionalElementFunc OptionalElementGetter { get; } = WorksheetOptionalLensGet.Instance;

            /// <summary>
            /// Setter that changes the optional child only when one exists, so it can neither add
            /// nor remove the child.
            /// </summary>
            internal static ElementUpdate OptionalElementSetter { get; } = WorksheetOptionalSetIfPresent.Instance;

            /// <summary>
            /// Prism over the same child as OptionalElementLens, made from the set-if-present
            /// setter, so writes through it never change whether the child exists.
            /// </summary>
            internal static ChildPrism ViewOptionalChildLens { get; } = new ChildPrism(OptionalElementGetter, OptionalElementSetter);

            /// <summary>
            /// Reaches the optional child under table, then view. Get yields None when it is
            /// missing, and set leaves the view as it was in that case but still returns a copied
            /// worksheet.
            /// </summary>
            internal static ChildPrism ViewOptionalLens { get; } = ComposeLensPrism(TableOptionalLens, ViewOptionalChildLens);

            /// <summary>
            /// Array setter that replaces the elements found by GetElements inside a given element.
            /// </summary>
            internal static ElementsUpdate ElementsArrayLens { get; } = WorksheetElementsSetter.Instance;

            /// <summary>
            /// Lens over the repeated elements found by GetElements. It is used as the inner step
            /// of Datasources.
            /// </summary>
            internal static ChildrenLens ElementsLens { get; } = new ChildrenLens(WorksheetElementsGetter.Instance, ElementsArrayLens);

            /// <summary>
            /// Yields Some(array) of elements under the optional child when that child exists, and
            /// None otherwise. Example: set [d1, d2] on worksheet w first checks the child via
            /// ViewOptionalLens. If it is missing, w itself comes back. If it is present,
            /// SetElements rebuilds the child, then the set-if-present setter puts it into the
            /// view, and the view into the table, of a copied w.
            /// </summary>
            internal static ChildrenPrism Datasources { get; } = ComposePrismLens(ViewOptionalLens, ElementsLens);

            /// <summary>
            /// Optional lens over the child found by GetRepositoryLocation. Its setter can add or
            /// remove it.
            /// </summary>
            internal static OptionalChildLens RepositoryLocation { get; } =
                new OptionalChildLens(WorksheetChildGetter.Instance, WorksheetChildSetter.Instance);

            /// <summary>
            /// Named setter used by WorksheetOptionalSetter and WorksheetOptionalSetIfPresent, so
            /// both write the optional child the same way.
            /// </summary>
            internal static XmlElement SetOptionalElement(FSharpOption<XmlElement> newValue, XmlElement currentObject)
            {
                return SetOptionalChild(newValue, currentObject, GetOptionalElement);
            }

            /// <summary>
            /// Stateless singleton function object. Every lens shares the one Instance, which is
            /// safe because Invoke reads nothing but its argument.
            /// </summary>
            internal sealed class WorksheetTableGetter : FSharpFunc<XmlElement, XmlElement>
            {
                internal static readonly WorksheetTableGetter Instance = new WorksheetTableGetter();

                /// <summary>
                /// Looks the table child up by name through FSharp.Data's XmlRuntime.
                /// </summary>
                public override XmlElement Invoke(XmlElement x)
                {
                    return XmlRuntime.GetChild(x, "table");
                }
            }

            /// <summary>
            /// Deriving from the two-argument OptimizedClosures base lets F# callers pass both
            /// arguments at once or apply the value first, which is what allows it to fill the
            /// curried setter slot of a lens tuple.
            /// </summary>
            internal sealed class WorksheetTableSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly WorksheetTableSetter Instance = new WorksheetTableSetter();

                /// <summary>
                /// newValue comes first and the element second, matching the curried order in the
                /// lens tuples.
                /// </summary>
                public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject)
                {
                    return SetChild("table", newValue, currentObject);
                }
            }

            /// <summary>
            /// Reads the view child of whatever element it receives, which is the table when used
            /// within TableOptionalLens.
            /// </summary>
            internal sealed class WorksheetViewGetter : FSharpFunc<XmlElement, XmlElement>
            {
                internal static readonly WorksheetViewGetter Instance = new WorksheetViewGetter();

                public override XmlElement Invoke(XmlElement x)
                {
                    return XmlRuntime.GetChild(x, "view");
                }
            }

            /// <summary>
            /// Replaces the view child in a copy of the element given, keeping the view's position.
            /// </summary>
            internal sealed class WorksheetViewSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly WorksheetViewSetter Instance = new WorksheetViewSetter();

                public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject)
                {
                    return SetChild("view", newValue, currentObject);
                }
            }

            /// <summary>
            /// Getter half of OptionalElementLens, which passes its argument on to
            /// GetOptionalElement.
            /// </summary>
            internal sealed class WorksheetOptionalGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly WorksheetOptionalGetter Instance = new WorksheetOptionalGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement x)
                {
                    return GetOptionalElement(x);
                }
            }

            /// <summary>
            /// Setter half of OptionalElementLens. It passes None to remove the child and Some to
            /// add or replace it.
            /// </summary>
            internal sealed class WorksheetOptionalSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly WorksheetOptionalSetter Instance = new WorksheetOptionalSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    return SetOptionalElement(newValue, currentObject);
                }
            }

            /// <summary>
            /// Goes through OptionalElementLens.Item1 at call time rather than at construction, so
            /// it depends only on that lens having been built before the first Invoke.
            /// </summary>
            internal sealed class WorksheetOptionalLensGet : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly WorksheetOptionalLensGet Instance = new WorksheetOptionalLensGet();

                public override FSharpOption<XmlElement> Invoke(XmlElement a)
                {
                    return OptionalElementLens.Item1.Invoke(a);
                }
            }

            /// <summary>
            /// Set-if-present setter. The value is wrapped in Some only after the child has been
            /// found, so it never appends a new child.
            /// </summary>
            internal sealed class WorksheetOptionalSetIfPresent : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly WorksheetOptionalSetIfPresent Instance = new WorksheetOptionalSetIfPresent();

                public override XmlElement Invoke(XmlElement value, XmlElement a)
                {
                    // The presence test reads a, the element passed in, before any copy is made,
                    // so the absent case costs no copy.
                    if (OptionalElementLens.Item1.Invoke(a) != null)
                    {
                        return SetOptionalElement(FSharpOption<XmlElement>.Some(value), a);
                    }
                    // Returning a unchanged lets ComposeLensPrism hand the same view back to the
                    // outer setter.
                    return a;
                }
            }

            /// <summary>
            /// Replaces the GetElements run in a copy and appends the new elements at the end of
            /// the parent.
            /// </summary>
            internal sealed class WorksheetElementsSetter : OptimizedClosures.FSharpFunc<XmlElement[], XmlElement, XmlElement>
            {
                internal static readonly WorksheetElementsSetter Instance = new WorksheetElementsSetter();

                public override XmlElement Invoke(XmlElement[] newValues, XmlElement currentObject)
                {
                    return SetElements(newValues, currentObject, GetElements);
                }
            }

            /// <summary>
            /// Getter half of ElementsLens. It returns whatever array GetElements builds for the
            /// given element.
            /// </summary>
            internal sealed class WorksheetElementsGetter : FSharpFunc<XmlElement, XmlElement[]>
            {
                internal static readonly WorksheetElementsGetter Instance = new WorksheetElementsGetter();

                public override XmlElement[] Invoke(XmlElement x)
                {
                    return GetElements(x);
                }
            }

            /// <summary>
            /// Getter half of Worksheet.RepositoryLocation.
            /// </summary>
            internal sealed class WorksheetChildGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly WorksheetChildGetter Instance = new WorksheetChildGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement x)
                {
                    return GetRepositoryLocation(x);
                }
            }

            /// <summary>
            /// Setter half of Worksheet.RepositoryLocation. Passing None removes the child and Some
            /// adds or replaces it.
            /// </summary>
            internal sealed class WorksheetChildSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly WorksheetChildSetter Instance = new WorksheetChildSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    return SetOptionalChild(newValue, currentObject, GetRepositoryLocation);
                }
            }
        }

        /// <summary>
        /// Lenses over the attributes of one element, one getter/setter pair per attribute, each
        /// parsing or formatting through FSharp.Data's TextRuntime.
        /// </summary>
        internal static class RepositoryLocation
        {
            /// <summary>
            /// Required text lens. Reading fails when id is absent, while writing always sets it.
            /// </summary>
            internal static TextLens Id { get; } = new TextLens(RepositoryIdGetter.Instance, RepositoryIdSetter.Instance);

            /// <summary>
            /// Optional decimal lens. A parsed revision reads as Some, and writing None removes the
            /// attribute.
            /// </summary>
            internal static OptionalDecimalLens Revision { get; } =
                new OptionalDecimalLens(RepositoryRevisionGetter.Instance, RepositoryRevisionSetter.Instance);

            /// <summary>
            /// Optional text lens over derived-from. Writing None removes it.
            /// </summary>
            internal static OptionalTextLens DerivedFrom { get; } =
                new OptionalTextLens(RepositoryDerivedFromGetter.Instance, RepositoryDerivedFromSetter.Instance);

            internal sealed class RepositoryIdGetter : FSharpFunc<XmlElement, string>
            {
                internal static readonly RepositoryIdGetter Instance = new RepositoryIdGetter();

                /// <summary>
                /// The parameter name aside, this reads the id attribute of whatever element it is
                /// given.
                /// </summary>
                public override string Invoke(XmlElement connection)
                {
                    var value = XmlRuntime.TryGetAttribute(connection, "id");
                    // GetNonOptionalValue returns the text when present and fails with a message
                    // naming Attribute id when it is absent, so callers that may meet an element
                    // without id need another check first.
                    return TextRuntime.GetNonOptionalValue("Attribute id", TextRuntime.ConvertString(value), value);
                }
            }

            internal sealed class RepositoryIdSetter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement>
            {
                internal static readonly RepositoryIdSetter Instance = new RepositoryIdSetter();

                public override XmlElement Invoke(string newValue, XmlElement currentObject)
                {
                    // SetAttribute copies even when the id does not change.
                    return SetAttribute("id", newValue, currentObject);
                }
            }

            internal sealed class RepositoryRevisionGetter : FSharpFunc<XmlElement, FSharpOption<decimal>>
            {
                internal static readonly RepositoryRevisionGetter Instance = new RepositoryRevisionGetter();

                public override FSharpOption<decimal> Invoke(XmlElement connection)
                {
                    // Reads revision as an optional decimal, which is None when the attribute is
                    // missing.
                    return TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(connection, "revision"));
                }
            }

            internal sealed class RepositoryRevisionSetter : OptimizedClosures.FSharpFunc<FSharpOption<decimal>, XmlElement, XmlElement>
            {
                internal static readonly RepositoryRevisionSetter Instance = new RepositoryRevisionSetter();

                public override XmlElement Invoke(FSharpOption<decimal> newValue, XmlElement currentObject)
                {
                    // The current parsed value is read only so that SetOptionalAttribute can
                    // return the same element for None over an absent revision.
                    return SetOptionalAttribute("revision", newValue, RepositoryRevisionGetter.Instance.Invoke(currentObject), currentObject);
                }
            }

            internal sealed class RepositoryDerivedFromGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly RepositoryDerivedFromGetter Instance = new RepositoryDerivedFromGetter();

                public override FSharpOption<string> Invoke(XmlElement connection)
                {
                    // Reads derived-from as optional text, which is None when the attribute is
                    // missing.
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(connection, "derived-from"));
                }
            }

            internal sealed class RepositoryDerivedFromSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly RepositoryDerivedFromSetter Instance = new RepositoryDerivedFromSetter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Passes the current value so that clearing an absent attribute copies
                    // nothing.
                    return SetOptionalAttribute("derived-from", newValue, RepositoryDerivedFromGetter.Instance.Invoke(currentObject), currentObject);
                }
            }
        }

        internal static partial class Connection
        {
            /// <summary>
            /// Optional text lens over dbname. Writing None removes the attribute.
            /// </summary>
            internal static OptionalTextLens Dbname { get; } =
                new OptionalTextLens(ConnectionDbnameGetter.Instance, ConnectionDbnameSetter.Instance);

            /// <summary>
            /// Optional text lens over server.
            /// </summary>
            internal static OptionalTextLens Server { get; } =
                new OptionalTextLens(ConnectionServerGetter.Instance, ConnectionServerSetter.Instance);

            /// <summary>
            /// Optional text lens over username.
            /// </summary>
            internal static OptionalTextLens Username { get; } =
                new OptionalTextLens(ConnectionUsernameGetter.Instance, ConnectionUsernameSetter.Instance);

            /// <summary>
            /// Optional integer lens over port, parsed by TextRuntime.ConvertInteger and formatted
            /// by LINQ to XML on write.
            /// </summary>
            internal static OptionalIntegerLens Port { get; } =
                new OptionalIntegerLens(ConnectionPortGetter.Instance, ConnectionPortSetter.Instance);

            /// <summary>
            /// Optional text lens over authentication.
            /// </summary>
            internal static OptionalTextLens Authentication { get; } =
                new OptionalTextLens(ConnectionAuthenticationGetter.Instance, ConnectionAuthenticationSetter.Instance);

            /// <summary>
            /// Optional child lens whose getter is GetNamedConnections. Its setter can add, replace
            /// or remove the child.
            /// </summary>
            internal static OptionalChildLens NamedConnections { get; } =
                new OptionalChildLens(ConnectionNamedConnectionsGetter.Instance, ConnectionNamedConnectionsSetter.Instance);

            /// <summary>
            /// Optional child lens over the child found by GetRelation.
            /// </summary>
            internal static OptionalChildLens Relation { get; } =
                new OptionalChildLens(ConnectionRelationGetter.Instance, ConnectionRelationSetter.Instance);

            /// <summary>
            /// Required text lens over class. Reading fails when the attribute is missing.
            /// </summary>
            internal static TextLens Class { get; } = new TextLens(ConnectionClassGetter.Instance, ConnectionClassSetter.Instance);

            /// <summary>
            /// Optional text lens over channel.
            /// </summary>
            internal static OptionalTextLens Channel { get; } =
                new OptionalTextLens(ConnectionChannelGetter.Instance, ConnectionChannelSetter.Instance);

            internal sealed class ConnectionDbnameGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly ConnectionDbnameGetter Instance = new ConnectionDbnameGetter();

                /// <summary>
                /// None when dbname is absent, otherwise its raw text.
                /// </summary>
                public override FSharpOption<string> Invoke(XmlElement connection)
                {
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(connection, "dbname"));
                }
            }

            internal sealed class ConnectionDbnameSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionDbnameSetter Instance = new ConnectionDbnameSetter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Reads the current dbname first, so None over an absent attribute returns
                    // this element uncopied.
                    return SetOptionalAttribute("dbname", newValue, ConnectionDbnameGetter.Instance.Invoke(currentObject), currentObject);
                }
            }

            internal sealed class ConnectionServerGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly ConnectionServerGetter Instance = new ConnectionServerGetter();

                public override FSharpOption<string> Invoke(XmlElement connection)
                {
                    // None when server is absent.
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(connection, "server"));
                }
            }

            internal sealed class ConnectionServerSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionServerSetter Instance = new ConnectionServerSetter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Same copy-skipping check as the other optional attribute setters, for
                    // server.
                    return SetOptionalAttribute("server", newValue, ConnectionServerGetter.Instance.Invoke(currentObject), currentObject);
                }
            }

            internal sealed class ConnectionUsernameGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly ConnectionUsernameGetter Instance = new ConnectionUsernameGetter();

                public override FSharpOption<string> Invoke(XmlElement connection)
                {
                    // None when username is absent.
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(connection, "username"));
                }
            }

            internal sealed class ConnectionUsernameSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionUsernameSetter Instance = new ConnectionUsernameSetter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Removes username for None and sets it for Some, copying in both cases unless
                    // it was already absent.
                    return SetOptionalAttribute("username", newValue, ConnectionUsernameGetter.Instance.Invoke(currentObject), currentObject);
                }
            }

            internal sealed class ConnectionPortGetter : FSharpFunc<XmlElement, FSharpOption<int>>
            {
                internal static readonly ConnectionPortGetter Instance = new ConnectionPortGetter();

                public override FSharpOption<int> Invoke(XmlElement connection)
                {
                    // Reads port as an optional integer, which is None when the attribute is
                    // absent.
                    return TextRuntime.ConvertInteger("", XmlRuntime.TryGetAttribute(connection, "port"));
                }
            }

            internal sealed class ConnectionPortSetter : OptimizedClosures.FSharpFunc<FSharpOption<int>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionPortSetter Instance = new ConnectionPortSetter();

                public override XmlElement Invoke(FSharpOption<int> newValue, XmlElement currentObject)
                {
                    // The int is boxed in SetOptionalAttribute and written back as attribute text.
                    return SetOptionalAttribute("port", newValue, ConnectionPortGetter.Instance.Invoke(currentObject), currentObject);
                }
            }

            internal sealed class ConnectionAuthenticationGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly ConnectionAuthenticationGetter Instance = new ConnectionAuthenticationGetter();

                public override FSharpOption<string> Invoke(XmlElement connection)
                {
                    // None when authentication is absent.
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(connection, "authentication"));
                }
            }

            internal sealed class ConnectionAuthenticationSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionAuthenticationSetter Instance = new ConnectionAuthenticationSetter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Writes or removes authentication on a copy, and returns this element itself
                    // when both values are None.
                    return SetOptionalAttribute("authentication", newValue, ConnectionAuthenticationGetter.Instance.Invoke(currentObject), currentObject);
                }
            }

            internal sealed class ConnectionNamedConnectionsGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly ConnectionNamedConnectionsGetter Instance = new ConnectionNamedConnectionsGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement connection)
                {
                    // Getter half of NamedConnections, delegating to GetNamedConnections.
                    return GetNamedConnections(connection);
                }
            }

            internal sealed class ConnectionNamedConnectionsSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionNamedConnectionsSetter Instance = new ConnectionNamedConnectionsSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // The same GetNamedConnections lookup is used again on the copy inside
                    // SetOptionalChild, so the getter and setter agree on which child they mean.
                    return SetOptionalChild(newValue, currentObject, GetNamedConnections);
                }
            }

            internal sealed class ConnectionRelationGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly ConnectionRelationGetter Instance = new ConnectionRelationGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement connection)
                {
                    // Getter half of Relation, delegating to GetRelation.
                    return GetRelation(connection);
                }
            }

            internal sealed class ConnectionRelationSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionRelationSetter Instance = new ConnectionRelationSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // Adds, replaces or removes the GetRelation child, and an added one lands as
                    // the last child.
                    return SetOptionalChild(newValue, currentObject, GetRelation);
                }
            }

            internal sealed class ConnectionClassGetter : FSharpFunc<XmlElement, string>
            {
                internal static readonly ConnectionClassGetter Instance = new ConnectionClassGetter();

                public override string Invoke(XmlElement connection)
                {
                    var value = XmlRuntime.TryGetAttribute(connection, "class");
                    // Fails with a message naming Attribute class when class is missing, in the
                    // same way as RepositoryLocation.Id.
                    return TextRuntime.GetNonOptionalValue("Attribute class", TextRuntime.ConvertString(value), value);
                }
            }

            internal sealed class ConnectionClassSetter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement>
            {
                internal static readonly ConnectionClassSetter Instance = new ConnectionClassSetter();

                public override XmlElement Invoke(string newValue, XmlElement currentObject)
                {
                    // Always copies and sets class, creating it when missing.
                    return SetAttribute("class", newValue, currentObject);
                }
            }

            internal sealed class ConnectionChannelGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly ConnectionChannelGetter Instance = new ConnectionChannelGetter();

                public override FSharpOption<string> Invoke(XmlElement connection)
                {
                    // None when channel is absent.
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(connection, "channel"));
                }
            }

            internal sealed class ConnectionChannelSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly ConnectionChannelSetter Instance = new ConnectionChannelSetter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Removes channel for None unless it was already absent, in which case the
                    // element is returned as is.
                    return SetOptionalAttribute("channel", newValue, ConnectionChannelGetter.Instance.Invoke(currentObject), currentObject);
                }
            }
        }

        internal static partial class Datasource
        {
            /// <summary>
            /// Full optional lens over the child found by GetDatasourceConnection. Its setter can
            /// add, replace or remove it.
            /// </summary>
            internal static OptionalChildLens DatasourceConnectionLens { get; } =
                new OptionalChildLens(DatasourceOptionalGetter.Instance, DatasourceOptionalSetter.Instance);

            /// <summary>
            /// Prism over the same child. Writing only replaces an existing connection and never
            /// creates one, so callers that need to add a connection use DatasourceConnectionLens.
            /// </summary>
            internal static ChildPrism Connection { get; } =
                new ChildPrism(DatasourceConnectionLensGetter.Instance, DatasourceConnectionSetIfPresent.Instance);

            /// <summary>
            /// Full optional lens over the child found by GetRepositoryLocation.
            /// </summary>
            internal static OptionalChildLens DatasourceChildLens { get; } =
                new OptionalChildLens(DatasourceRepositoryLocationGetter.Instance, DatasourceRepositoryLocationSetter.Instance);

            /// <summary>
            /// Set-if-present prism over that repository location child. Writes on a datasource
            /// without one return it unchanged.
            /// </summary>
            internal static ChildPrism RepositoryLocation { get; } =
                new ChildPrism(DatasourceChildGetter.Instance, DatasourceChildSetIfPresent.Instance);

            /// <summary>
            /// Caption getter, also shared as the getter half of CaptionLens.
            /// </summary>
            internal static OptionalTextFunc CaptionGetter { get; } = DatasourceCaptionReader.Instance;

            /// <summary>
            /// Optional text lens over caption. Writing None removes it and Some adds or overwrites
            /// it.
            /// </summary>
            internal static OptionalTextLens CaptionLens { get; } = new OptionalTextLens(CaptionGetter, DatasourceCaptionWriter.Instance);

            /// <summary>
            /// Prism over caption whose setter takes a plain string but only writes when a caption
            /// already exists. Example: setting "Sales" on an element without caption returns the
            /// same element, while on one with caption="Old" it returns a copy with
            /// caption="Sales".
            /// </summary>
            internal static TextPrism Caption { get; } =
                new TextPrism(DatasourceCaptionLensGetter.Instance, DatasourceCaptionSetIfPresent.Instance);

            /// <summary>
            /// Required text lens over name. Reading fails when it is absent.
            /// </summary>
            internal static TextLens Name { get; } = new TextLens(DatasourceNameReader.Instance, DatasourceNameWriter.Instance);

            /// <summary>
            /// Optional child lens over the child found by GetExtract.
            /// </summary>
            internal static OptionalChildLens Extract { get; } =
                new OptionalChildLens(DatasourceExtractGetter.Instance, DatasourceExtractSetter.Instance);

            /// <summary>
            /// Optional boolean lens over hasconnection, parsed with TextRuntime.ConvertBoolean.
            /// </summary>
            internal static OptionalBooleanLens HasConnection { get; } =
                new OptionalBooleanLens(DatasourceHasConnectionReader.Instance, DatasourceHasConnectionWriter.Instance);

            /// <summary>
            /// Shared by DatasourceOptionalSetter and DatasourceConnectionSetIfPresent, so both
            /// write the connection child the same way.
            /// </summary>
            internal static XmlElement SetDatasourceConnection(FSharpOption<XmlElement> newValue, XmlElement currentObject)
            {
                return SetOptionalChild(newValue, currentObject, GetDatasourceConnection);
            }

            /// <summary>
            /// Shared by the full and set-if-present repository location setters.
            /// </summary>
            internal static XmlElement SetRepositoryLocation(FSharpOption<XmlElement> newValue, XmlElement currentObject)
            {
                return SetOptionalChild(newValue, currentObject, GetRepositoryLocation);
            }

            /// <summary>
            /// Reads the current caption itself rather than through CaptionGetter, using the same
            /// attribute lookup, and passes it on only so that None over an absent caption skips
            /// the copy.
            /// </summary>
            internal static XmlElement SetCaption(FSharpOption<string> newValue, XmlElement currentObject)
            {
                var currentValue = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(currentObject, "caption"));
                return SetOptionalAttribute("caption", newValue, currentValue, currentObject);
            }

            internal sealed class DatasourceOptionalGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly DatasourceOptionalGetter Instance = new DatasourceOptionalGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement ds)
                {
                    // Getter half of DatasourceConnectionLens.
                    return GetDatasourceConnection(ds);
                }
            }

            internal sealed class DatasourceOptionalSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly DatasourceOptionalSetter Instance = new DatasourceOptionalSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // Setter half of DatasourceConnectionLens. It passes the option through, so
                    // None removes the connection.
                    return SetDatasourceConnection(newValue, currentObject);
                }
            }

            internal sealed class DatasourceConnectionLensGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly DatasourceConnectionLensGetter Instance = new DatasourceConnectionLensGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement a)
                {
                    // Reads through DatasourceConnectionLens at call time, so this getter always
                    // matches the full lens.
                    return DatasourceConnectionLens.Item1.Invoke(a);
                }
            }

            internal sealed class DatasourceConnectionSetIfPresent : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly DatasourceConnectionSetIfPresent Instance = new DatasourceConnectionSetIfPresent();

                /// <summary>
                /// Set-if-present writer for Connection. The value is wrapped in Some only after an
                /// existing connection is found.
                /// </summary>
                public override XmlElement Invoke(XmlElement value, XmlElement a)
                {
                    // The presence test reads a before any copy is made.
                    if (DatasourceConnectionLens.Item1.Invoke(a) != null)
                    {
                        return SetDatasourceConnection(FSharpOption<XmlElement>.Some(value), a);
                    }
                    // Without an existing connection, the datasource is returned as is and no
                    // child is added.
                    return a;
                }
            }

            internal sealed class DatasourceRepositoryLocationGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly DatasourceRepositoryLocationGetter Instance = new DatasourceRepositoryLocationGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement ds)
                {
                    // Getter half of DatasourceChildLens, reading the GetRepositoryLocation child.
                    return GetRepositoryLocation(ds);
                }
            }

            internal sealed class DatasourceRepositoryLocationSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly DatasourceRepositoryLocationSetter Instance = new DatasourceRepositoryLocationSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // Setter half of DatasourceChildLens. It can add, replace or remove the child.
                    return SetRepositoryLocation(newValue, currentObject);
                }
            }

            internal sealed class DatasourceChildGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly DatasourceChildGetter Instance = new DatasourceChildGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement a)
                {
                    // Getter half of the RepositoryLocation prism, reading through
                    // DatasourceChildLens.
                    return DatasourceChildLens.Item1.Invoke(a);
                }
            }

            internal sealed class DatasourceChildSetIfPresent : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly DatasourceChildSetIfPresent Instance = new DatasourceChildSetIfPresent();

                /// <summary>
                /// Replaces the repository location only when the datasource already has one.
                /// </summary>
                public override XmlElement Invoke(XmlElement value, XmlElement a)
                {
                    if (DatasourceChildLens.Item1.Invoke(a) != null)
                    {
                        return SetRepositoryLocation(FSharpOption<XmlElement>.Some(value), a);
                    }
                    // Returns the datasource unchanged when it has no repository location.
                    return a;
                }
            }

            internal sealed class DatasourceCaptionReader : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly DatasourceCaptionReader Instance = new DatasourceCaptionReader();

                public override FSharpOption<string> Invoke(XmlElement ds)
                {
                    // None when caption is absent, otherwise its raw text.
                    return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(ds, "caption"));
                }
            }

            internal sealed class DatasourceCaptionWriter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement>
            {
                internal static readonly DatasourceCaptionWriter Instance = new DatasourceCaptionWriter();

                public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject)
                {
                    // Setter half of CaptionLens. Some writes and None removes.
                    return SetCaption(newValue, currentObject);
                }
            }

            internal sealed class DatasourceCaptionLensGetter : FSharpFunc<XmlElement, FSharpOption<string>>
            {
                internal static readonly DatasourceCaptionLensGetter Instance = new DatasourceCaptionLensGetter();

                public override FSharpOption<string> Invoke(XmlElement a)
                {
                    // Getter half of Caption, reading through CaptionLens at call time.
                    return CaptionLens.Item1.Invoke(a);
                }
            }

            internal sealed class DatasourceCaptionSetIfPresent : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement>
            {
                internal static readonly DatasourceCaptionSetIfPresent Instance = new DatasourceCaptionSetIfPresent();

                /// <summary>
                /// Writes the caption only when CaptionLens already finds one, so the prism never
                /// adds the attribute.
                /// </summary>
                public override XmlElement Invoke(string value, XmlElement a)
                {
                    if (CaptionLens.Item1.Invoke(a) != null)
                    {
                        return SetCaption(FSharpOption<string>.Some(value), a);
                    }
                    // No caption present, so the same element is returned.
                    return a;
                }
            }

            internal sealed class DatasourceNameReader : FSharpFunc<XmlElement, string>
            {
                internal static readonly DatasourceNameReader Instance = new DatasourceNameReader();

                public override string Invoke(XmlElement ds)
                {
                    // Reads name and fails with a message naming Attribute name when it is
                    // missing.
                    var value = XmlRuntime.TryGetAttribute(ds, "name");
                    return TextRuntime.GetNonOptionalValue("Attribute name", TextRuntime.ConvertString(value), value);
                }
            }

            internal sealed class DatasourceNameWriter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement>
            {
                internal static readonly DatasourceNameWriter Instance = new DatasourceNameWriter();

                public override XmlElement Invoke(string newValue, XmlElement currentObject)
                {
                    // Always copies and sets name.
                    return SetAttribute("name", newValue, currentObject);
                }
            }

            internal sealed class DatasourceExtractGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly DatasourceExtractGetter Instance = new DatasourceExtractGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement ds)
                {
                    // Getter half of Extract, delegating to GetExtract.
                    return GetExtract(ds);
                }
            }

            internal sealed class DatasourceExtractSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly DatasourceExtractSetter Instance = new DatasourceExtractSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // Adds, replaces or removes the GetExtract child on a copy, or returns the
                    // same element for None over none.
                    return SetOptionalChild(newValue, currentObject, GetExtract);
                }
            }

            internal sealed class DatasourceHasConnectionReader : FSharpFunc<XmlElement, FSharpOption<bool>>
            {
                internal static readonly DatasourceHasConnectionReader Instance = new DatasourceHasConnectionReader();

                public override FSharpOption<bool> Invoke(XmlElement ds)
                {
                    // Reads hasconnection as an optional boolean, which is None when the attribute
                    // is absent.
                    return TextRuntime.ConvertBoolean(XmlRuntime.TryGetAttribute(ds, "hasconnection"));
                }
            }

            internal sealed class DatasourceHasConnectionWriter : OptimizedClosures.FSharpFunc<FSharpOption<bool>, XmlElement, XmlElement>
            {
                internal static readonly DatasourceHasConnectionWriter Instance = new DatasourceHasConnectionWriter();

                public override XmlElement Invoke(FSharpOption<bool> newValue, XmlElement currentObject)
                {
                    // The bool is boxed and written by LINQ to XML's own formatting, and None
                    // removes the attribute.
                    return SetOptionalAttribute("hasconnection", newValue, DatasourceHasConnectionReader.Instance.Invoke(currentObject), currentObject);
                }
            }
        }

        internal static partial class Workbook
        {
            /// <summary>
            /// Full optional lens over the child found by GetWorkbookChild. Its setter can add,
            /// replace or remove it.
            /// </summary>
            internal static OptionalChildLens RepositoryLocationOption { get; } =
                new OptionalChildLens(WorkbookChildGetter.Instance, WorkbookChildSetter.Instance);

            /// <summary>
            /// Full optional lens over the child found by GetRepositoryLocationOption. It is the
            /// source for RepositoryLocationPrism's getter.
            /// </summary>
            internal static OptionalChildLens WorkbookOptionalChild { get; } =
                new OptionalChildLens(WorkbookOptionGetter.Instance, WorkbookOptionSetter.Instance);

            /// <summary>
            /// Prism over the GetRepositoryLocationOption child. Its setter replaces that child
            /// only when it already exists.
            /// </summary>
            internal static ChildPrism RepositoryLocationPrism { get; } =
                new ChildPrism(WorkbookOptionalLens.Instance, WorkbookSetIfPresent.Instance);

            /// <summary>
            /// Reads the datasources child of a workbook by name.
            /// </summary>
            internal static ElementFunc WorkbookSingleChild { get; } = WorkbookDatasourcesGetter.Instance;

            /// <summary>
            /// Replaces the datasources child in place on a copy of the workbook.
            /// </summary>
            internal static ElementUpdate WorkbookChildMapper { get; } = WorkbookDatasourcesSetter.Instance;

            /// <summary>
            /// Lens to the single datasources child. It is the outer step of Datasources below.
            /// </summary>
            internal static ChildLens WorkbookDatasourcesLens { get; } = new ChildLens(WorkbookSingleChild, WorkbookChildMapper);

            /// <summary>
            /// Array setter that replaces the elements found by GetDatasourceElements inside a
            /// given element.
            /// </summary>
            internal static ElementsUpdate WorkbookDatasourcesArray { get; } = WorkbookWorksheetArraySetter.Instance;

            /// <summary>
            /// Lens over the elements found by GetDatasourceElements. When composed, it is applied
            /// to the datasources child.
            /// </summary>
            internal static ChildrenLens WorkbookDatasourcesArrayLens { get; } =
                new ChildrenLens(WorkbookWorksheetArrayGetter.Instance, WorkbookDatasourcesArray);

            /// <summary>
            /// Reaches the elements under datasources in one step. Example: setting [d1, d2] on wb
            /// reads its datasources child D, runs SetElements on a copy of D, then copies wb with
            /// D replaced, so wb itself stays as it was. Both component lenses must be declared
            /// above this line, because the initializers run in textual order.
            /// </summary>
            internal static ChildrenLens Datasources { get; } = ComposeLens(WorkbookDatasourcesLens, WorkbookDatasourcesArrayLens);

            /// <summary>
            /// Two-way conversion between the element array and an F# list, keeping element order.
            /// </summary>
            internal static ChildrenListIso WorkbookDatasourcesListLens { get; } =
                new ChildrenListIso(WorkbookWorksheetArrayToList.Instance, WorkbookWorksheetListToArray.Instance);

            /// <summary>
            /// Datasources seen as an F# list. Setting a list converts it to an array and writes it
            /// through Datasources. An empty list over no existing elements leaves the datasources
            /// child as it was, but the workbook is still copied by SetChild.
            /// </summary>
            internal static ChildrenListLens DatasourcesList { get; } = ComposeLensIso(Datasources, WorkbookDatasourcesListLens);

            /// <summary>
            /// Reads the worksheets child of a workbook by name.
            /// </summary>
            internal static ElementFunc WorkbookWorksheetsChild { get; } = WorkbookWorksheetsGetter.Instance;

            /// <summary>
            /// Replaces the worksheets child in place on a copy of the workbook.
            /// </summary>
            internal static ElementUpdate WorkbookWorksheetChildMapper { get; } = WorkbookWorksheetsSetter.Instance;

            /// <summary>
            /// Lens to the single worksheets child. It is the outer step of Worksheets below.
            /// </summary>
            internal static ChildLens WorkbookWorksheetsLens { get; } = new ChildLens(WorkbookWorksheetsChild, WorkbookWorksheetChildMapper);

            /// <summary>
            /// Array setter that replaces the elements found by GetWorksheetElements.
            /// </summary>
            internal static ElementsUpdate WorkbookWorksheetsArray { get; } = WorkbookDatasourceArraySetter.Instance;

            /// <summary>
            /// Lens over the elements found by GetWorksheetElements inside a given element.
            /// </summary>
            internal static ChildrenLens WorkbookWorksheetsArrayLens { get; } =
                new ChildrenLens(WorkbookDatasourceArrayGetter.Instance, WorkbookWorksheetsArray);

            /// <summary>
            /// Reaches the elements under worksheets in one step. Setting rebuilds the worksheets
            /// child and then a copy of the workbook, with the new elements placed after any other
            /// children of worksheets.
            /// </summary>
            internal static ChildrenLens Worksheets { get; } = ComposeLens(WorkbookWorksheetsLens, WorkbookWorksheetsArrayLens);

            /// <summary>
            /// Shared by WorkbookOptionSetter and WorkbookSetIfPresent, so both write the
            /// GetRepositoryLocationOption child the same way.
            /// </summary>
            internal static XmlElement SetRepositoryLocationOption(FSharpOption<XmlElement> newValue, XmlElement currentObject)
            {
                return SetOptionalChild(newValue, currentObject, GetRepositoryLocationOption);
            }

            internal sealed class WorkbookChildGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly WorkbookChildGetter Instance = new WorkbookChildGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement wb)
                {
                    // Getter half of RepositoryLocationOption, delegating to GetWorkbookChild.
                    return GetWorkbookChild(wb);
                }
            }

            internal sealed class WorkbookChildSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly WorkbookChildSetter Instance = new WorkbookChildSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // Setter half of RepositoryLocationOption. It can add, replace or remove the
                    // GetWorkbookChild child.
                    return SetOptionalChild(newValue, currentObject, GetWorkbookChild);
                }
            }

            internal sealed class WorkbookOptionGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly WorkbookOptionGetter Instance = new WorkbookOptionGetter();

                public override FSharpOption<XmlElement> Invoke(XmlElement wb)
                {
                    // Getter half of WorkbookOptionalChild, delegating to
                    // GetRepositoryLocationOption.
                    return GetRepositoryLocationOption(wb);
                }
            }

            internal sealed class WorkbookOptionSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement>
            {
                internal static readonly WorkbookOptionSetter Instance = new WorkbookOptionSetter();

                public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject)
                {
                    // Setter half of WorkbookOptionalChild. None removes the child.
                    return SetRepositoryLocationOption(newValue, currentObject);
                }
            }

            internal sealed class WorkbookOptionalLens : FSharpFunc<XmlElement, FSharpOption<XmlElement>>
            {
                internal static readonly WorkbookOptionalLens Instance = new WorkbookOptionalLens();

                public override FSharpOption<XmlElement> Invoke(XmlElement a)
                {
                    // Getter half of RepositoryLocationPrism, reading through
                    // WorkbookOptionalChild at call time.
                    return WorkbookOptionalChild.Item1.Invoke(a);
                }
            }

            internal sealed class WorkbookSetIfPresent : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly WorkbookSetIfPresent Instance = new WorkbookSetIfPresent();

                /// <summary>
                /// Set-if-present writer for RepositoryLocationPrism. The value is wrapped in Some
                /// only after the child is found on a.
                /// </summary>
                public override XmlElement Invoke(XmlElement value, XmlElement a)
                {
                    if (WorkbookOptionalChild.Item1.Invoke(a) != null)
                    {
                        return SetRepositoryLocationOption(FSharpOption<XmlElement>.Some(value), a);
                    }
                    // No existing child, so the workbook is returned as is.
                    return a;
                }
            }

            internal sealed class WorkbookDatasourcesGetter : FSharpFunc<XmlElement, XmlElement>
            {
                internal static readonly WorkbookDatasourcesGetter Instance = new WorkbookDatasourcesGetter();

                public override XmlElement Invoke(XmlElement wb)
                {
                    // Looks up the datasources child by name through XmlRuntime.GetChild.
                    return XmlRuntime.GetChild(wb, "datasources");
                }
            }

            internal sealed class WorkbookDatasourcesSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly WorkbookDatasourcesSetter Instance = new WorkbookDatasourcesSetter();

                public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject)
                {
                    // Replaces the datasources child, keeping its position in the copy.
                    return SetChild("datasources", newValue, currentObject);
                }
            }

            internal sealed class WorkbookWorksheetArraySetter : OptimizedClosures.FSharpFunc<XmlElement[], XmlElement, XmlElement>
            {
                internal static readonly WorkbookWorksheetArraySetter Instance = new WorkbookWorksheetArraySetter();

                public override XmlElement Invoke(XmlElement[] newValues, XmlElement currentObject)
                {
                    // Writes the GetDatasourceElements run. The old elements are removed from a
                    // copy and the new ones appended at the end.
                    return SetElements(newValues, currentObject, GetDatasourceElements);
                }
            }

            internal sealed class WorkbookWorksheetArrayGetter : FSharpFunc<XmlElement, XmlElement[]>
            {
                internal static readonly WorkbookWorksheetArrayGetter Instance = new WorkbookWorksheetArrayGetter();

                public override XmlElement[] Invoke(XmlElement x)
                {
                    // Getter half of WorkbookDatasourcesArrayLens, delegating to
                    // GetDatasourceElements.
                    return GetDatasourceElements(x);
                }
            }

            internal sealed class WorkbookWorksheetArrayToList : FSharpFunc<XmlElement[], FSharpList<XmlElement>>
            {
                internal static readonly WorkbookWorksheetArrayToList Instance = new WorkbookWorksheetArrayToList();

                public override FSharpList<XmlElement> Invoke(XmlElement[] array)
                {
                    // Array to F# list in the same order, for the getter side of DatasourcesList.
                    return ArrayModule.ToList(array);
                }
            }

            internal sealed class WorkbookWorksheetListToArray : FSharpFunc<FSharpList<XmlElement>, XmlElement[]>
            {
                internal static readonly WorkbookWorksheetListToArray Instance = new WorkbookWorksheetListToArray();

                public override XmlElement[] Invoke(FSharpList<XmlElement> list)
                {
                    // F# list back to a new array in the same order, for the setter side of
                    // DatasourcesList.
                    return ArrayModule.OfList(list);
                }
            }

            internal sealed class WorkbookWorksheetsGetter : FSharpFunc<XmlElement, XmlElement>
            {
                internal static readonly WorkbookWorksheetsGetter Instance = new WorkbookWorksheetsGetter();

                public override XmlElement Invoke(XmlElement x)
                {
                    // Looks up the worksheets child by name through XmlRuntime.GetChild.
                    return XmlRuntime.GetChild(x, "worksheets");
                }
            }

            internal sealed class WorkbookWorksheetsSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement>
            {
                internal static readonly WorkbookWorksheetsSetter Instance = new WorkbookWorksheetsSetter();

                public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject)
                {
                    // Replaces the worksheets child, keeping its position in the copy.
                    return SetChild("worksheets", newValue, currentObject);
                }
            }

            internal sealed class WorkbookDatasourceArraySetter : OptimizedClosures.FSharpFunc<XmlElement[], XmlElement, XmlElement>
            {
                internal static readonly WorkbookDatasourceArraySetter Instance = new WorkbookDatasourceArraySetter();

                public override XmlElement Invoke(XmlElement[] newValues, XmlElement currentObject)
                {
                    // Writes the GetWorksheetElements run through SetElements, which returns the
                    // same element when both the old and new runs are empty.
                    return SetElements(newValues, currentObject, GetWorksheetElements);
                }
            }

            internal sealed class WorkbookDatasourceArrayGetter : FSharpFunc<XmlElement, XmlElement[]>
            {
                internal static readonly WorkbookDatasourceArrayGetter Instance = new WorkbookDatasourceArrayGetter();

                public override XmlElement[] Invoke(XmlElement x)
                {
                    // Getter half of WorkbookWorksheetsArrayLens, delegating to
                    // GetWorksheetElements.
                    return GetWorksheetElements(x);
                }
            }
        }
    }
}
