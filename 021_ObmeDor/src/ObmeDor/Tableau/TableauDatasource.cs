/*
 * Models a Tableau datasource as one of two cases: Live, holding the XML text of a .tds file, or
 * Extract, holding a .tdsx archive's bytes together with the XML of its .tds entry and that
 * entry's name. FromBytes picks the case by file extension and wraps it in TableauDatasourceImpl,
 * which stores a summary parsed from the XML at construction. Update rewrites the warehouse
 * information, replaces the stored case with a new one and rebuilds the summary from the new XML.
 * Equality, ordering and hashing compare the case tag first, then the case's fields in a fixed
 * order, so equal values always hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using Ionic.Zip;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Pelvazo.Collections;
using FSharp.Data.Runtime;
using ObmeDor.Tableau.Extensions;
using BaseTypes = FSharp.Data.Runtime.BaseTypes;

namespace ObmeDor.Tableau
{
    public static partial class TableauDatasource
    {
        internal static int CompareDatasources(
          TableauDatasource.TableauDatasourceType @this,
          TableauDatasource.TableauDatasourceType obj,
          Unit unitVar)
        {
            // Extract compares four fields and Live compares two, so the case decides which chain
            // runs.
            if (@this is TableauDatasource.TableauDatasourceType.Extract)
            {
                TableauDatasource.TableauDatasourceType.Extract extract1 = (TableauDatasource.TableauDatasourceType.Extract)@this;
                TableauDatasource.TableauDatasourceType.Extract extract2 = (TableauDatasource.TableauDatasourceType.Extract)obj;
                string x1 = extract1._xml;
                string y1 = extract2._xml;
                int xmlOrder;
                // Both variables hold the same ordinal result, so the two tests return it whenever
                // it is non-zero. Ordinal comparison orders by UTF-16 code unit, so "B" sorts
                // before "a"; a null string sorts before any non-null string, and two nulls tie.
                int xmlResult = xmlOrder = string.CompareOrdinal(x1, y1);
                if (xmlResult < 0)
                    return xmlResult;
                if (xmlOrder > 0)
                    return xmlOrder;
                // Filename breaks ties only when the XML texts are identical.
                string x2 = extract1._filename;
                string y2 = extract2._filename;
                int filenameOrder;
                int filenameResult = filenameOrder = string.CompareOrdinal(x2, y2);
                if (filenameResult < 0)
                    return filenameResult;
                if (filenameOrder > 0)
                    return filenameOrder;
                string x3 = extract1._entryName;
                string y3 = extract2._entryName;
                int entryNameOrder;
                int entryNameResult = entryNameOrder = string.CompareOrdinal(x3, y3);
                if (entryNameResult < 0)
                    return entryNameResult;
                // The archive bytes are the final tie-breaker and are compared with F# structural
                // comparison through the generic comparer.
                return entryNameOrder > 0 ? entryNameOrder : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<byte[]>(LanguagePrimitives.GenericComparer, extract1._data, extract2._data);
            }
            // Reaching here means @this is Live, and the caller has ensured obj is Live too.
            TableauDatasource.TableauDatasourceType.Live live1 = (TableauDatasource.TableauDatasourceType.Live)@this;
            TableauDatasource.TableauDatasourceType.Live live2 = (TableauDatasource.TableauDatasourceType.Live)obj;
            string x4 = live1._xml;
            string y4 = live2._xml;
            int liveXmlOrder;
            int liveXmlResult = liveXmlOrder = string.CompareOrdinal(x4, y4);
            if (liveXmlResult < 0)
                return liveXmlResult;
            if (liveXmlOrder > 0)
                return liveXmlOrder;
            string x5 = live1._filename;
            string y5 = live2._filename;
            // For Live values, the filename result is final, including 0 when both fields match.
            return string.CompareOrdinal(x5, y5);
        }

        /// <summary>
        /// Same field order as CompareDatasources, but the byte arrays go through the caller's
        /// IComparer; the strings are still compared ordinally whatever comp is.
        /// </summary>
        internal static int CompareDatasourcesWithComparer(
          IComparer comp,
          TableauDatasource.TableauDatasourceType @this,
          TableauDatasource.TableauDatasourceType objTemp,
          Unit unitVar)
        {
            if (@this is TableauDatasource.TableauDatasourceType.Extract)
            {
                TableauDatasource.TableauDatasourceType.Extract extract1 = (TableauDatasource.TableauDatasourceType.Extract)@this;
                TableauDatasource.TableauDatasourceType.Extract extract2 = (TableauDatasource.TableauDatasourceType.Extract)objTemp;
                string x1 = extract1._xml;
                string y1 = extract2._xml;
                int xmlOrder;
                int xmlResult = xmlOrder = string.CompareOrdinal(x1, y1);
                if (xmlResult < 0)
                    return xmlResult;
                if (xmlOrder > 0)
                    return xmlOrder;
                string x2 = extract1._filename;
                string y2 = extract2._filename;
                int filenameOrder;
                int filenameResult = filenameOrder = string.CompareOrdinal(x2, y2);
                if (filenameResult < 0)
                    return filenameResult;
                if (filenameOrder > 0)
                    return filenameOrder;
                string x3 = extract1._entryName;
                string y3 = extract2._entryName;
                int entryNameOrder;
                int entryNameResult = entryNameOrder = string.CompareOrdinal(x3, y3);
                // Mirrors the if chain: a negative entry-name result is returned, a positive one
                // is returned, and only a tie falls through to the data comparison.
                return entryNameResult >= 0 ? (entryNameOrder > 0 ? entryNameOrder : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<byte[]>(comp, extract1._data, extract2._data)) : entryNameResult;
            }
            TableauDatasource.TableauDatasourceType.Live live1 = (TableauDatasource.TableauDatasourceType.Live)@this;
            TableauDatasource.TableauDatasourceType.Live live2 = (TableauDatasource.TableauDatasourceType.Live)objTemp;
            int liveXmlOrder;
            int liveXmlResult = liveXmlOrder = string.CompareOrdinal(live1._xml, live2._xml);
            if (liveXmlResult < 0)
                return liveXmlResult;
            if (liveXmlOrder > 0)
                return liveXmlOrder;
            string x4 = live1._filename;
            string y4 = live2._filename;
            return string.CompareOrdinal(x4, y4);
        }

        /// <summary>
        /// Folds the case tag and then the fields, last declared first, into one hash. Each step
        /// computes seed + (fieldHash + ((acc &lt;&lt; 6) + (acc &gt;&gt; 2))), so field order
        /// changes the result.
        /// </summary>
        internal static int GetDatasourceHashCode(
          IEqualityComparer comp,
          TableauDatasource.TableauDatasourceType @this,
          Unit unitVar)
        {
            var extractOrNull = @this as TableauDatasource.TableauDatasourceType.Extract;
            if (extractOrNull != null)
            {
                TableauDatasource.TableauDatasourceType.Extract extract = extractOrNull;
                // Extract's tag is 0, so the shifted term is 0 and hashWithData is just the seed
                // plus the data hash.
                int extractTag = 0;
                // The data hash comes from comp, so the byte array is hashed by whatever comparer
                // the caller supplies.
                int hashWithData = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<byte[]>(comp, extract._data) + ((extractTag << 6) + (extractTag >> 2)));
                int entryNameSeed = -1640531527;
                string entryName = extract._entryName;
                // A null string contributes 0 rather than throwing.
                int entryNameHash = entryName != null ? entryName.GetHashCode() : 0;
                int hashWithEntryName = entryNameSeed + (entryNameHash + ((hashWithData << 6) + (hashWithData >> 2)));
                int filenameSeed = -1640531527;
                string filename = extract._filename;
                int filenameHash = filename != null ? filename.GetHashCode() : 0;
                int hashWithFilename = filenameSeed + (filenameHash + ((hashWithEntryName << 6) + (hashWithEntryName >> 2)));
                int xmlSeed = -1640531527;
                string xml = extract._xml;
                int xmlHash = xml != null ? xml.GetHashCode() : 0;
                return xmlSeed + (xmlHash + ((hashWithFilename << 6) + (hashWithFilename >> 2)));
            }
            TableauDatasource.TableauDatasourceType.Live live = (TableauDatasource.TableauDatasourceType.Live)@this;
            // Live's tag is 1: (1 << 6) + (1 >> 2) = 64 + 0 = 64. With a null filename,
            // liveHashWithFilename is therefore the seed plus 64.
            int liveTag = 1;
            int liveFilenameSeed = -1640531527;
            string filename1 = live._filename;
            int liveFilenameHash = filename1 != null ? filename1.GetHashCode() : 0;
            int liveHashWithFilename = liveFilenameSeed + (liveFilenameHash + ((liveTag << 6) + (liveTag >> 2)));
            // The XML hash is folded last, matching the Extract branch, where xml is also the
            // final step.
            int liveXmlSeed = -1640531527;
            string xml1 = live._xml;
            int liveXmlHash = xml1 != null ? xml1.GetHashCode() : 0;
            return liveXmlSeed + (liveXmlHash + ((liveHashWithFilename << 6) + (liveHashWithFilename >> 2)));
        }

        /// <summary>
        /// The summary is always built from the stored XML text, never from the archive bytes. For
        /// an Extract this is the _xml captured when it was loaded or last updated.
        /// </summary>
        internal static TableauDatasourceSummary createDatasourceSummary(TableauDatasource.TableauDatasourceType ds)
        {
            // A null ds fails the Live test, and dereferencing the null cast then throws, so
            // callers must pass a value.
            string xml = ds is TableauDatasource.TableauDatasourceType.Live live ? live._xml : ((TableauDatasource.TableauDatasourceType.Extract)ds)._xml;
            return TableauDatasource.createDatasourceInfo(TableauDatasource.parseDatasource(xml));
        }

        /// <summary>
        /// Parses the XML once here, and the resulting summary is stored in the new wrapper next to
        /// the case it came from.
        /// </summary>
        internal static ITableauDatasource createTableauDatasource(TableauDatasource.TableauDatasourceType ds)
        {
            string xml = ds is TableauDatasource.TableauDatasourceType.Live live ? live._xml : ((TableauDatasource.TableauDatasourceType.Extract)ds)._xml;
            return (ITableauDatasource)new TableauDatasource.TableauDatasourceImpl(ds, TableauDatasource.createDatasourceInfo(TableauDatasource.parseDatasource(xml)));
        }

        /// <summary>
        /// A .tds name yields a Live value with the whole byte array decoded as UTF-8 text. A .tdsx
        /// name yields an Extract only if extractTdsFileFromTdsx finds a .tds entry. Any other
        /// name, or an archive without such an entry, gives an empty result.
        /// </summary>
        [CompilationSourceName("fromBytes")]
        public static Pelvazo.Collections.Maybe<ITableauDatasource> FromBytes(
          byte[] data,
          string filename)
        {
            // The .tds test runs first, so a name matching it never reaches the .tdsx branch. The
            // .tdsx mapping keeps the full archive bytes, not just the entry.
            FSharpOption<TableauDatasource.TableauDatasourceType> option = TableauDatasource.HasExtension(".tds", filename) != null ? FSharpOption<TableauDatasource.TableauDatasourceType>.Some(TableauDatasource.TableauDatasourceType.NewLive(Encoding.UTF8.GetString(data), filename)) : (TableauDatasource.HasExtension(".tdsx", filename) != null ? OptionModule.Map<Tuple<string, string>, TableauDatasource.TableauDatasourceType>((FSharpFunc<Tuple<string, string>, TableauDatasource.TableauDatasourceType>)new TableauDatasource.ExtractDatasourceFunc(data, filename), TableauDatasource.extractTdsFileFromTdsx(data)) : (FSharpOption<TableauDatasource.TableauDatasourceType>)null);
            // Only a datasource that was found is parsed and wrapped; the option is then converted
            // to the library's Maybe type.
            return ObmeDor.Tableau.Extensions.Option.toMaybe<ITableauDatasource>(OptionModule.Map<TableauDatasource.TableauDatasourceType, ITableauDatasource>((FSharpFunc<TableauDatasource.TableauDatasourceType, ITableauDatasource>)TableauDatasource.CreateDatasourceFunc.Instance, option));
        }

        /// <summary>
        /// Scans zip.Entries in archive order and returns the first entry whose FileName passes the
        /// .tds extension test, or None when none does.
        /// </summary>
        internal static FSharpOption<ZipEntry> getTdsEntry(ZipFile zip) => SeqModule.TryFind<ZipEntry>(TableauDatasource.IsTdsEntryPredicate.Instance, (IEnumerable<ZipEntry>)zip.Entries);

        /// <summary>
        /// Produces new archive bytes in which the named entry's text has been passed through
        /// UpdateDatasourceXmlFunc.
        /// </summary>
        internal static byte[] UpdateTdsxDatasource(
          byte[] datasourceFile,
          string entryName,
          DatasourceWarehouseInformation info)
        {
            return TableauDatasource.updateZipEntry(datasourceFile, entryName, (FSharpFunc<string, string>)new TableauDatasource.UpdateDatasourceXmlFunc(info));
        }

        /// <summary>
        /// Decodes as UTF-8, parses, applies the warehouse update and re-encodes. XElement.ToString
        /// omits the XML declaration, so XmlType.xDeclaration is prefixed to keep one in the
        /// output.
        /// </summary>
        internal static byte[] UpdateTdsDatasource(
          byte[] datasourceFile,
          DatasourceWarehouseInformation info)
        {
            return Encoding.UTF8.GetBytes(XmlType.xDeclaration + TableauDatasource.update(info, TableauDatasource.parseDatasource(Encoding.UTF8.GetString(datasourceFile))).XElement.ToString());
        }

        /// <summary>
        /// Two-case union: Extract has tag 0 and Live has tag 1. The internal constructor keeps
        /// subclasses inside this assembly, so every value is one of those two cases.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        internal abstract class TableauDatasourceType : IEquatable<TableauDatasource.TableauDatasourceType>, IStructuralEquatable, IComparable<TableauDatasource.TableauDatasourceType>, IComparable, IStructuralComparable
        {
            internal TableauDatasourceType()
            {
            }

            /// <summary>
            /// Factory for the archive case; the arguments are stored as given.
            /// </summary>
            internal static TableauDatasource.TableauDatasourceType NewExtract(
              string _xml,
              string _filename,
              string _entryName,
              byte[] _data)
            {
                return (TableauDatasource.TableauDatasourceType)new TableauDatasource.TableauDatasourceType.Extract(_xml, _filename, _entryName, _data);
            }

            internal bool IsExtract => (object)this is TableauDatasource.TableauDatasourceType.Extract;

            internal static TableauDatasource.TableauDatasourceType NewLive(string _xml, string _filename)
            {
                return (TableauDatasource.TableauDatasourceType)new TableauDatasource.TableauDatasourceType.Live(_xml, _filename);
            }

            internal bool IsLive => (object)this is TableauDatasource.TableauDatasourceType.Live;

            /// <summary>
            /// Any instance that is not Live reports 0, which is also the tag ordering and hashing
            /// use for Extract.
            /// </summary>
            internal int Tag => !(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1;

            [SpecialName]
            internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TableauDatasource.TableauDatasourceType, string>>(new PrintfFormat<FSharpFunc<TableauDatasource.TableauDatasourceType, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TableauDatasource.TableauDatasourceType, string>>(new PrintfFormat<FSharpFunc<TableauDatasource.TableauDatasourceType, string>, Unit, string, string, TableauDatasource.TableauDatasourceType>("%+A")).Invoke(this);

            public int CompareTo(TableauDatasource.TableauDatasourceType obj)
            {
              // Orders by tag first, so every Extract sorts before every Live: 0 − 1 = −1. Only
              // when the tags match are the fields compared. A null obj sorts before this and
              // returns 1.
              return this == null ? (obj == null ? 0 : -1) : (obj == null ? 1 : (!(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) != (!(obj is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) ? (!(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) - (!(obj is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) : TableauDatasource.CompareDatasources(this, obj, (Unit)null));
            }

            /// <summary>
            /// A non-null argument that is not a TableauDatasourceType throws InvalidCastException
            /// instead of returning a result.
            /// </summary>
            public int CompareTo(object obj) => this.CompareTo((TableauDatasource.TableauDatasourceType)obj);

            public int CompareTo(object obj, IComparer comp)
            {
                // The cast runs before the null test; a null obj casts to null and yields 1 below.
                TableauDatasource.TableauDatasourceType tableauDatasourceType = (TableauDatasource.TableauDatasourceType)obj;
                if (this == null)
                    return obj == null ? 0 : -1;
                return obj == null ? 1 : ((!(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) != (!(tableauDatasourceType is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) ? (!(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) - (!(tableauDatasourceType is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) : TableauDatasource.CompareDatasourcesWithComparer(comp, this, tableauDatasourceType, (Unit)null));
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                // Delegates to the shared hash routine, passing comp through for the byte data.
                return !(this == null) ? TableauDatasource.GetDatasourceHashCode(comp, this, (Unit)null) : 0;
            }

            /// <summary>
            /// Uses F#'s generic equality comparer, so the byte array is hashed by content and
            /// agrees with Equals.
            /// </summary>
            public sealed override int GetHashCode() => this.GetHashCode((IEqualityComparer)LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// Equal only when the tags match and every field matches. Strings use ordinal
            /// string.Equals and the archive bytes go through comp.
            /// </summary>
            internal bool Equals(
              TableauDatasource.TableauDatasourceType obj,
              IEqualityComparer comp)
            {
                if (this != null)
                {
                    if (obj == null)
                        return false;
                    if ((!(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) == (!(obj is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1))
                    {
                        if (this is TableauDatasource.TableauDatasourceType.Extract)
                        {
                            TableauDatasource.TableauDatasourceType.Extract extract1 = (TableauDatasource.TableauDatasourceType.Extract)this;
                            TableauDatasource.TableauDatasourceType.Extract extract2 = (TableauDatasource.TableauDatasourceType.Extract)obj;
                            return string.Equals(extract1._xml, extract2._xml) && string.Equals(extract1._filename, extract2._filename) && string.Equals(extract1._entryName, extract2._entryName) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<byte[]>(comp, extract1._data, extract2._data);
                        }
                        TableauDatasource.TableauDatasourceType.Live live1 = (TableauDatasource.TableauDatasourceType.Live)this;
                        TableauDatasource.TableauDatasourceType.Live live2 = (TableauDatasource.TableauDatasourceType.Live)obj;
                        return string.Equals(live1._xml, live2._xml) && string.Equals(live1._filename, live2._filename);
                    }
                    return false;
                }
                return obj == null;
            }

            /// <summary>
            /// Any object that is not a TableauDatasourceType, null included, is unequal.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp) => obj is TableauDatasource.TableauDatasourceType obj1 && this.Equals(obj1, comp);

            public bool Equals(TableauDatasource.TableauDatasourceType obj)
            {
              // Same checks as the comparer overload, but the archive bytes are compared with F#
              // structural equality, so two separate arrays with the same contents count as equal.
              return this == null ? obj == null : obj != null && ((!(this is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) == (!(obj is TableauDatasource.TableauDatasourceType.Live) ? 0 : 1) && (this is TableauDatasource.TableauDatasourceType.Extract ? string.Equals(((TableauDatasource.TableauDatasourceType.Extract)this)._xml, ((TableauDatasource.TableauDatasourceType.Extract)obj)._xml) && string.Equals(((TableauDatasource.TableauDatasourceType.Extract)this)._filename, ((TableauDatasource.TableauDatasourceType.Extract)obj)._filename) && string.Equals(((TableauDatasource.TableauDatasourceType.Extract)this)._entryName, ((TableauDatasource.TableauDatasourceType.Extract)obj)._entryName) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<byte[]>(((TableauDatasource.TableauDatasourceType.Extract)this)._data, ((TableauDatasource.TableauDatasourceType.Extract)obj)._data) : string.Equals(((TableauDatasource.TableauDatasourceType.Live)this)._xml, ((TableauDatasource.TableauDatasourceType.Live)obj)._xml) && string.Equals(((TableauDatasource.TableauDatasourceType.Live)this)._filename, ((TableauDatasource.TableauDatasourceType.Live)obj)._filename)));
            }

            /// <summary>
            /// Routes through the typed Equals, keeping equality consistent with the sealed
            /// GetHashCode.
            /// </summary>
            public sealed override bool Equals(object obj) => obj is TableauDatasource.TableauDatasourceType obj1 && this.Equals(obj1);

            /// <summary>
            /// Archive case. It keeps the whole .tdsx bytes and the text of the .tds entry found
            /// inside them, so the summary can be built without opening the archive again.
            /// </summary>
            [SpecialName]
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(TableauDatasource.TableauDatasourceType.ExtractDebugView))]
            internal class Extract : TableauDatasource.TableauDatasourceType
            {
                /// <summary>
                /// Text of the .tds entry, kept alongside the archive so summaries and updates can
                /// read it directly.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _xml;
                /// <summary>
                /// Name of the file the bytes were loaded from, not the name of the entry inside
                /// it.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _filename;
                /// <summary>
                /// Path of the .tds entry inside the archive; Update passes it on so the same entry
                /// is rewritten.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _entryName;
                /// <summary>
                /// The complete archive bytes as received by FromBytes or returned by the last
                /// update.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly byte[] _data;

                /// <summary>
                /// Stores the array reference itself, so anyone else holding that array shares it
                /// with this value.
                /// </summary>
                internal Extract(string _xml, string _filename, string _entryName, byte[] _data)
                {
                    this._xml = _xml;
                    this._filename = _filename;
                    this._entryName = _entryName;
                    this._data = _data;
                }

                /// <summary>
                /// The mapping arguments are the case index, then the field position, matching Tag
                /// and the constructor order.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                internal string xml => this._xml;

                [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                internal string filename => this._filename;

                [CompilationMapping(SourceConstructFlags.Field, 0, 2)]
                internal string entryName => this._entryName;

                [CompilationMapping(SourceConstructFlags.Field, 0, 3)]
                internal byte[] data => this._data;
            }

            /// <summary>
            /// Plain-text case: the whole .tds file is held as a string, and bytes are produced
            /// from it on demand.
            /// </summary>
            [SpecialName]
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(TableauDatasource.TableauDatasourceType.LiveDebugView))]
            internal class Live : TableauDatasource.TableauDatasourceType
            {
                /// <summary>
                /// UTF-8 text decoded from the .tds bytes.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _xml;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _filename;

                internal Live(string _xml, string _filename)
                {
                    this._xml = _xml;
                    this._filename = _filename;
                }

                /// <summary>
                /// Case index 1 here matches the Tag value for Live.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                internal string xml => this._xml;

                [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                internal string filename => this._filename;
            }

            /// <summary>
            /// Debugger proxy for Extract. The backing fields are hidden from the debugger, so the
            /// proxy exposes them as readable properties.
            /// </summary>
            [SpecialName]
            internal class ExtractDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TableauDatasource.TableauDatasourceType.Extract _obj;

                public ExtractDebugView(TableauDatasource.TableauDatasourceType.Extract obj) => this._obj = obj;

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                public string xml => this._obj._xml;

                [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                public string filename => this._obj._filename;

                [CompilationMapping(SourceConstructFlags.Field, 0, 2)]
                public string entryName => this._obj._entryName;

                [CompilationMapping(SourceConstructFlags.Field, 0, 3)]
                public byte[] data => this._obj._data;
            }

            /// <summary>
            /// Debugger proxy for Live, exposing its two hidden fields.
            /// </summary>
            [SpecialName]
            internal class LiveDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TableauDatasource.TableauDatasourceType.Live _obj;

                public LiveDebugView(TableauDatasource.TableauDatasourceType.Live obj) => this._obj = obj;

                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                public string xml => this._obj._xml;

                [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                public string filename => this._obj._filename;
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        internal partial class TableauDatasourceImpl : ITableauDatasource
        {
            /// <summary>
            /// Parsed summary of the current XML. It must be rebuilt whenever _dsType is replaced,
            /// as Update does, or it will describe stale XML.
            /// </summary>
            internal TableauDatasourceSummary _summary;
            /// <summary>
            /// Replaced as a whole on each update, never changed in place; the case values
            /// themselves are immutable.
            /// </summary>
            internal TableauDatasource.TableauDatasourceType _dsType;

            byte[] ITableauDatasource.Data
            {
                get
                {
                    TableauDatasource.TableauDatasourceType tableauDatasourceType = this._dsType;
                    // Live re-encodes its text as UTF-8 on every read. Extract returns the stored
                    // array itself, so the same instance is handed out each time.
                    return tableauDatasourceType is TableauDatasource.TableauDatasourceType.Live ? Encoding.UTF8.GetBytes(((TableauDatasource.TableauDatasourceType.Live)tableauDatasourceType)._xml) : ((TableauDatasource.TableauDatasourceType.Extract)tableauDatasourceType)._data;
                }
            }

            void ITableauDatasource.Update(DatasourceWarehouseInformation warehouseInfo)
            {
                // Live round-trips through bytes so it can share UpdateTdsDatasource with the
                // byte-based path. Extract passes its filename and entryName through unchanged
                // and rewrites its xml and the archive's entry alike.
                this._dsType = this._dsType is TableauDatasource.TableauDatasourceType.Live ? TableauDatasource.TableauDatasourceType.NewLive(Encoding.UTF8.GetString(TableauDatasource.UpdateTdsDatasource(Encoding.UTF8.GetBytes(((TableauDatasource.TableauDatasourceType.Live)this._dsType)._xml), warehouseInfo)), ((TableauDatasource.TableauDatasourceType.Live)this._dsType)._filename) : TableauDatasource.TableauDatasourceType.NewExtract(new TableauDatasource.UpdateDatasourceXmlFunc(warehouseInfo).Invoke(((TableauDatasource.TableauDatasourceType.Extract)this._dsType)._xml), ((TableauDatasource.TableauDatasourceType.Extract)this._dsType)._filename, ((TableauDatasource.TableauDatasourceType.Extract)this._dsType)._entryName, TableauDatasource.UpdateTdsxDatasource(((TableauDatasource.TableauDatasourceType.Extract)this._dsType)._data, ((TableauDatasource.TableauDatasourceType.Extract)this._dsType)._entryName, warehouseInfo));
                 // Runs after _dsType is assigned, so the summary is parsed from the updated XML.
                 // A failure while building the new case leaves _dsType unchanged, because the
                 // assignment happens only after the whole expression has been evaluated.
                 this._summary = TableauDatasource.createDatasourceSummary(this._dsType);
            }
        }

        /// <summary>
        /// Stateless function object that FromBytes passes to OptionModule.Map; one shared Instance
        /// serves every call.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class CreateDatasourceFunc : 
          FSharpFunc<TableauDatasource.TableauDatasourceType, ITableauDatasource>
        {
            [DebuggerNonUserCode]
            internal CreateDatasourceFunc()
            {
            }

            public override ITableauDatasource Invoke(
              TableauDatasource.TableauDatasourceType ds)
            {
                return TableauDatasource.createTableauDatasource(ds);
            }

            internal static readonly TableauDatasource.CreateDatasourceFunc Instance = new TableauDatasource.CreateDatasourceFunc();
        }

        /// <summary>
        /// Captures the archive bytes and outer filename so the (xml, entryName) pair found inside
        /// the archive can be turned into an Extract.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class ExtractDatasourceFunc : 
          FSharpFunc<Tuple<string, string>, TableauDatasource.TableauDatasourceType>
        {
            public byte[] data;
            public string filename;

            [DebuggerNonUserCode]
            internal ExtractDatasourceFunc(byte[] data, string filename)
            {
                this.data = data;
                this.filename = filename;
            }

            public override TableauDatasource.TableauDatasourceType Invoke(
              Tuple<string, string> tupledArg)
            {
                Tuple<string, string> tuple = tupledArg;
                // Item1 becomes the XML text and Item2 the entry name; the captured bytes are the
                // whole archive.
                return TableauDatasource.TableauDatasourceType.NewExtract(tuple.Item1, this.filename, tuple.Item2, data);
            }
        }

        [CompilerGenerated]
        [Serializable]
        internal sealed partial class UpdateWarehouseFunc : 
          FSharpFunc<BaseTypes.XmlElement, BaseTypes.XmlElement>
        {
            /// <summary>
            /// Warehouse information captured for the element rewrite this function object
            /// performs.
            /// </summary>
            public DatasourceWarehouseInformation info;

            [DebuggerNonUserCode]
            internal UpdateWarehouseFunc(DatasourceWarehouseInformation info) => this.info = info;
        }

        /// <summary>
        /// Predicate getTdsEntry uses to pick the datasource entry out of an archive.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class IsTdsEntryPredicate : FSharpFunc<ZipEntry, bool>
        {
            [DebuggerNonUserCode]
            internal IsTdsEntryPredicate()
            {
            }

            public override bool Invoke(ZipEntry entry)
            {
                // FileName is the entry's path inside the archive and can include folder names.
                return TableauDatasource.HasExtension(".tds", entry.FileName) != null;
            }

            internal static readonly TableauDatasource.IsTdsEntryPredicate Instance = new TableauDatasource.IsTdsEntryPredicate();
        }

        /// <summary>
        /// Rewrites one datasource XML string. Update uses it for an Extract's stored text, and
        /// UpdateTdsxDatasource applies it to the archive entry, so both receive the same
        /// transformation.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class UpdateDatasourceXmlFunc : FSharpFunc<string, string>
        {
            public DatasourceWarehouseInformation info;

            [DebuggerNonUserCode]
            internal UpdateDatasourceXmlFunc(DatasourceWarehouseInformation info) => this.info = info;

            public override string Invoke(string x)
            {
                // String concatenation calls ToString on the XElement, which gives the same text
                // as the explicit ToString in UpdateTdsDatasource.
                return XmlType.xDeclaration + TableauDatasource.update(this.info, TableauDatasource.parseDatasource(x)).XElement;
            }
        }

        /// <summary>
        /// Turns one relation string into a list of zero or one table.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class ParseDatasourceTablesFunc : 
          FSharpFunc<string, FSharpList<DatasourceTable>>
        {
            [DebuggerNonUserCode]
            internal ParseDatasourceTablesFunc()
            {
            }

            public override FSharpList<DatasourceTable> Invoke(string relation)
            {
                // A relation the parser rejects produces an empty list rather than an error, so it
                // adds nothing to a combined result.
                return OptionModule.ToList<DatasourceTable>(DatasourceTableParser.parse(relation));
            }

            internal static readonly TableauDatasource.ParseDatasourceTablesFunc Instance = new TableauDatasource.ParseDatasourceTablesFunc();
        }

        [SpecialName]
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal static class IdentityFunc
        {
            /// <summary>
            /// Returns the element unchanged.
            /// </summary>
            internal static BaseTypes.XmlElement Invoke(BaseTypes.XmlElement t)
            {
                return t;
            }
        }

        /// <summary>
        /// Reads the "table" attribute from a relation element.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class GetTableAttributeFunc : 
          FSharpFunc<BaseTypes.XmlElement, string>
        {
            [DebuggerNonUserCode]
            internal GetTableAttributeFunc()
            {
            }

            public override string Invoke(BaseTypes.XmlElement r)
            {
                FSharpOption<string> attribute = XmlRuntime.TryGetAttribute(r, "table");
                FSharpOption<string> opt = attribute;
                // The attribute is treated as required: when it is absent, GetNonOptionalValue
                // raises an error naming "Attribute table" instead of returning null.
                return TextRuntime.GetNonOptionalValue<string>("Attribute table", TextRuntime.ConvertString(attribute), opt);
            }

            internal static readonly TableauDatasource.GetTableAttributeFunc Instance = new TableauDatasource.GetTableAttributeFunc();
        }

        /// <summary>
        /// Wraps an id string in a RepositoryId for use in mapping calls; one shared Instance
        /// serves every call.
        /// </summary>
        [CompilerGenerated]
        [Serializable]
        internal sealed class RepositoryIdFunc : FSharpFunc<string, RepositoryId>
        {
            [DebuggerNonUserCode]
            internal RepositoryIdFunc()
            {
            }

            public override RepositoryId Invoke(string id) => new RepositoryId(id);

            internal static readonly TableauDatasource.RepositoryIdFunc Instance = new TableauDatasource.RepositoryIdFunc();
        }
    }
}
