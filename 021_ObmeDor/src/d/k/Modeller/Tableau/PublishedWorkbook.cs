/*
 * Gathers getter and setter functions over FSharp.Data XmlElement values from the
 * published-workbook model (aliased as Model). Each field holds either a bare function or a Tuple
 * pairing a getter with a curried setter, in the shape the Aether library uses for optics. A tuple
 * whose getter and setter both use the plain value acts as a lens. A tuple whose getter returns an
 * FSharpOption but whose setter takes the bare value acts as a prism, and one that uses
 * FSharpOption on both sides is a lens onto an optional value. A few fields join two Model optics
 * with Aether's composition, so callers can reach a workbook's datasource or worksheet arrays, a
 * view's table or a view's elements in one step. Every setter takes the new value first and the
 * element second and returns an element, so updates chain by feeding each result into the next
 * setter.
 */
using System;
using System.Xml;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Reflection;
using Model = ObmeDor.Tableau.PublishedWorkbook;

namespace d.k.Modeller.Tableau
{
  /// <summary>
  /// Holds only static readonly fields, which C# initialises in textual order the first time any
  /// member is touched. The composed fields read members of Model, not the fields above them, so
  /// reordering fields here does not change what any of them holds.
  /// </summary>
  internal static class PublishedWorkbook
  {
    /// <summary>
    /// Lens onto an optional child element: the getter yields None when there is nothing to read,
    /// and the setter also takes an FSharpOption, so a caller may pass None. What None does to the
    /// element is decided by Model.Workbook.WorkbookChildSetter. Usage:
    /// WorkbookChildLens.Item1.Invoke(wb) to read, WorkbookChildLens.Item2.Invoke(opt).Invoke(wb)
    /// to write.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookChildLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookChildGetter.Instance, Model.Workbook.WorkbookChildSetter.Instance);
    
    /// <summary>
    /// Same optional-lens shape as WorkbookChildLens, but built on
    /// Model.Workbook.WorkbookOptionGetter and WorkbookOptionSetter. Use whichever pair a caller's
    /// composition expects, since the two are separate instances.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookOptionLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookOptionGetter.Instance, Model.Workbook.WorkbookOptionSetter.Instance);
    
    /// <summary>
    /// Prism shape: reads give an FSharpOption, but the setter takes a bare XmlElement. Through
    /// this field a value can be supplied but never cleared; clearing needs one of the
    /// option-taking lenses above.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookOptionalPrism = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookOptionalLens.Instance, Model.Workbook.WorkbookSetIfPresent.Instance);
    
    /// <summary>
    /// Plain getter with no None case. A caller gets an XmlElement back from whatever
    /// Model.Workbook.WorkbookDatasourcesGetter returns for the input.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement> WorkbookDatasourcesGet = Model.Workbook.WorkbookDatasourcesGetter.Instance;
    
    /// <summary>
    /// Curried setter matching the getter above: Invoke(newChild) gives a function that, given the
    /// workbook element, returns the updated element. It is not tupled with the getter here, so
    /// composing it needs a Tuple built by the caller.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorkbookDatasourcesSet = Model.Workbook.WorkbookDatasourcesSetter.Instance;
    
    /// <summary>
    /// Total lens from element to element, built from Model.Workbook.WorkbookSingleChild and
    /// WorkbookChildMapper rather than from the two functions just above. Because the getter is not
    /// optional, any code composing it gets no None case to handle.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookDatasourcesChildLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookSingleChild, Model.Workbook.WorkbookChildMapper);
    
    /// <summary>
    /// Array setter: the replacement XmlElement[] comes first. Partially applying it to one array
    /// yields a reusable element-to-element update that can be applied to several workbooks.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorkbookDatasourceArraySet = Model.Workbook.WorkbookWorksheetArraySetter.Instance;
    
    /// <summary>
    /// Lens between an element and a whole XmlElement[]. The set side replaces the array as a unit,
    /// so adding or removing one item means reading the array, building a new one of the wanted
    /// length and setting that.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookDatasourceArrayLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookWorksheetArrayGetter.Instance, Model.Workbook.WorkbookDatasourcesArray);
    
    /// <summary>
    /// Aether lens composition of Model.Workbook.WorkbookDatasourcesArrayLens with
    /// Model.Workbook.WorkbookDatasourcesLens, with an XmlElement as the middle step. A read walks
    /// outer element, then inner element, then array. A write first reads the inner element, sets
    /// the array on it, then sets that result back onto the outer element, so both Model setters
    /// run on every update.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookDatasources = Aether.Compose.Lens.op_GreaterMinusGreater<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharp.Data.Runtime.BaseTypes.XmlElement>(Aether.Compose.Lens.Lens, Model.Workbook.WorkbookDatasourcesArrayLens).Invoke(Model.Workbook.WorkbookDatasourcesLens);
    
    /// <summary>
    /// Pair of conversions between XmlElement[] and FSharpList, the shape Aether uses for an
    /// isomorphism. Mapping through it lets array-focused optics be handled as list-focused ones,
    /// where pattern matching on head and tail is easier than indexing.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharp.Data.Runtime.BaseTypes.XmlElement[]>> ArrayListIso = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharp.Data.Runtime.BaseTypes.XmlElement[]>>(Model.Workbook.WorkbookWorksheetArrayToList.Instance, Model.Workbook.WorkbookWorksheetListToArray.Instance);
    
    /// <summary>
    /// Composed lens whose middle step is an XmlElement[] and whose focus is an FSharpList. A
    /// caller can therefore read and replace the contents as an immutable F# list, while the write
    /// still goes back through Model.Workbook.Datasources onto the outer element.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookDatasourceList = Aether.Compose.Lens.op_GreaterMinusGreater<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpList<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharp.Data.Runtime.BaseTypes.XmlElement>(Aether.Compose.Lens.Lens, Model.Workbook.WorkbookDatasourcesListLens).Invoke(Model.Workbook.Datasources);
    
    /// <summary>
    /// Worksheet-side counterpart of WorkbookDatasourcesGet: a total getter that always returns an
    /// XmlElement and has no None case.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement> WorkbookWorksheetsGet = Model.Workbook.WorkbookWorksheetsGetter.Instance;
    
    /// <summary>
    /// Curried setter for the same child: new element first, then the workbook element, returning
    /// the element the Model setter produces.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorkbookWorksheetsSet = Model.Workbook.WorkbookWorksheetsSetter.Instance;
    
    /// <summary>
    /// Total element-to-element lens from Model.Workbook.WorkbookWorksheetsChild and
    /// WorkbookWorksheetChildMapper. As with the datasources child lens, it is assembled from Model
    /// members, not from the get and set fields just above.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookWorksheetsChildLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookWorksheetsChild, Model.Workbook.WorkbookWorksheetChildMapper);
    
    /// <summary>
    /// Array setter taking the replacement XmlElement[] first. It is a bare function, not a lens,
    /// so it gives no way to read the current array.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorkbookWorksheetArraySet = Model.Workbook.WorkbookDatasourceArraySetter.Instance;
    
    /// <summary>
    /// Element-to-array lens pairing Model.Workbook.WorkbookDatasourceArrayGetter with
    /// WorkbookWorksheetsArray. The set side replaces the array as a whole, as
    /// WorkbookDatasourceArrayLens does.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookWorksheetArrayLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Workbook.WorkbookDatasourceArrayGetter.Instance, Model.Workbook.WorkbookWorksheetsArray);
    
    /// <summary>
    /// Composes Model.Workbook.WorkbookWorksheetsArrayLens after WorkbookWorksheetsLens with an
    /// XmlElement in the middle. A write rebuilds the intermediate element first and then the outer
    /// one, mirroring WorkbookDatasources.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorkbookWorksheets = Aether.Compose.Lens.op_GreaterMinusGreater<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharp.Data.Runtime.BaseTypes.XmlElement>(Aether.Compose.Lens.Lens, Model.Workbook.WorkbookWorksheetsArrayLens).Invoke(Model.Workbook.WorkbookWorksheetsLens);
    
    /// <summary>
    /// Optional lens at datasource level. Both directions use FSharpOption, so None can be both
    /// read and written.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceOptionalLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceOptionalGetter.Instance, Model.Datasource.DatasourceOptionalSetter.Instance);
    
    /// <summary>
    /// Prism to a connection element: the getter may return None, but the setter needs a real
    /// XmlElement. Code that wants to drop a connection cannot do it through this field.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceConnection = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceConnectionLensGetter.Instance, Model.Datasource.DatasourceConnectionSetIfPresent.Instance);
    
    /// <summary>
    /// Optional lens for the repository-location element. Since the setter accepts None, this field
    /// can express removal; what removal does to the XML is decided in
    /// Model.Datasource.DatasourceRepositoryLocationSetter.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceRepositoryLocation = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceRepositoryLocationGetter.Instance, Model.Datasource.DatasourceRepositoryLocationSetter.Instance);
    
    /// <summary>
    /// Prism over a datasource child: option on read, bare element on write, built from
    /// DatasourceChildGetter and DatasourceChildSetIfPresent.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceChild = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceChildGetter.Instance, Model.Datasource.DatasourceChildSetIfPresent.Instance);
    
    /// <summary>
    /// Read-only caption accessor returning FSharpOption&lt;string&gt;. Nothing here pairs a setter
    /// with it, so writes go through one of the two caption tuples below.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>> DatasourceCaptionRead = Model.Datasource.DatasourceCaptionReader.Instance;
    
    /// <summary>
    /// Caption lens with FSharpOption&lt;string&gt; on both sides, reading through
    /// Model.Datasource.CaptionGetter. Compared with DatasourceCaption below, this one accepts None
    /// on write.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceCaptionOptionLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.CaptionGetter, Model.Datasource.DatasourceCaptionWriter.Instance);
    
    /// <summary>
    /// Caption prism: the reader returns an option, but the writer takes a bare string, so callers
    /// must supply text and cannot clear the caption through this field.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceCaption = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceCaptionLensGetter.Instance, Model.Datasource.DatasourceCaptionSetIfPresent.Instance);
    
    /// <summary>
    /// Total string lens: the getter returns a bare string, so callers handle no None case.
    /// Example: DatasourceName.Item2.Invoke("Sales").Invoke(ds) returns the element that
    /// Model.Datasource.DatasourceNameWriter produces for that name.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceName = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceNameReader.Instance, Model.Datasource.DatasourceNameWriter.Instance);
    
    /// <summary>
    /// Optional lens onto an extract element. Reading gives None where Model's getter finds
    /// nothing, and writing accepts Some element or None.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceExtract = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceExtractGetter.Instance, Model.Datasource.DatasourceExtractSetter.Instance);
    
    /// <summary>
    /// Optional boolean lens with three distinct states: Some true, Some false and None. Callers
    /// should not treat None as false without deciding to.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<bool>>, FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> DatasourceHasConnection = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<bool>>, FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Datasource.DatasourceHasConnectionReader.Instance, Model.Datasource.DatasourceHasConnectionWriter.Instance);
    
    /// <summary>
    /// Optional string lens onto a connection's database name. A read returns None rather than an
    /// empty string when Model's getter finds no value.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionDbname = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionDbnameGetter.Instance, Model.Connection.ConnectionDbnameSetter.Instance);
    
    /// <summary>
    /// Optional string lens for the connection server, with the same None-versus-value contract as
    /// ConnectionDbname.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionServer = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionServerGetter.Instance, Model.Connection.ConnectionServerSetter.Instance);
    
    /// <summary>
    /// Optional string lens for the connection user name. Passing None to the setter is allowed by
    /// the type.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionUsername = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionUsernameGetter.Instance, Model.Connection.ConnectionUsernameSetter.Instance);
    
    /// <summary>
    /// Optional int lens: None and Some 0 are different values, so an absent port is never read
    /// back as zero here. Any parsing of the number happens inside
    /// Model.Connection.ConnectionPortGetter.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<int>>, FSharpFunc<FSharpOption<int>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionPort = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<int>>, FSharpFunc<FSharpOption<int>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionPortGetter.Instance, Model.Connection.ConnectionPortSetter.Instance);
    
    /// <summary>
    /// Optional string lens for the authentication value, following the same get-option, set-option
    /// pattern as the other connection fields.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionAuthentication = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionAuthenticationGetter.Instance, Model.Connection.ConnectionAuthenticationSetter.Instance);
    
    /// <summary>
    /// Optional element lens onto the named-connections child, so a caller can read it as None,
    /// replace it or pass None to the setter.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionNamedConnections = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionNamedConnectionsGetter.Instance, Model.Connection.ConnectionNamedConnectionsSetter.Instance);
    
    /// <summary>
    /// Optional element lens onto the relation child of a connection, shaped like
    /// ConnectionNamedConnections.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionRelation = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionRelationGetter.Instance, Model.Connection.ConnectionRelationSetter.Instance);
    
    /// <summary>
    /// Total string lens for the connection class. Unlike most connection fields, its getter
    /// returns a bare string, so there is no None case to match on.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionClass = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionClassGetter.Instance, Model.Connection.ConnectionClassSetter.Instance);
    
    /// <summary>
    /// Optional string lens for the channel value.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> ConnectionChannel = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Connection.ConnectionChannelGetter.Instance, Model.Connection.ConnectionChannelSetter.Instance);
    
    /// <summary>
    /// Total string lens for the repository-location id. The getter returns a plain string and the
    /// setter takes one, so this field cannot express an absent id.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> RepositoryLocationId = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, string>, FSharpFunc<string, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.RepositoryLocation.RepositoryIdGetter.Instance, Model.RepositoryLocation.RepositoryIdSetter.Instance);
    
    /// <summary>
    /// Optional decimal lens for the revision, typed as decimal rather than int. It can therefore
    /// hold non-integer values exactly as Model's getter parses them.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<decimal>>, FSharpFunc<FSharpOption<decimal>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> RepositoryLocationRevision = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<decimal>>, FSharpFunc<FSharpOption<decimal>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.RepositoryLocation.RepositoryRevisionGetter.Instance, Model.RepositoryLocation.RepositoryRevisionSetter.Instance);
    
    /// <summary>
    /// Optional string lens for the derived-from value.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> RepositoryLocationDerivedFrom = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.RepositoryLocation.RepositoryDerivedFromGetter.Instance, Model.RepositoryLocation.RepositoryDerivedFromSetter.Instance);
    
    /// <summary>
    /// Total getter to a worksheet's table element; the caller gets an XmlElement with no None
    /// case.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement> WorksheetTableGet = Model.Worksheet.WorksheetTableGetter.Instance;
    
    /// <summary>
    /// Curried setter for the worksheet table: the new table first, then the worksheet, returning
    /// the updated worksheet.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorksheetTableSet = Model.Worksheet.WorksheetTableSetter.Instance;
    
    /// <summary>
    /// Total lens from Model.Worksheet.TableGetter and TableSetter, kept apart from the bare get
    /// and set functions just above.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetTableLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Worksheet.TableGetter, Model.Worksheet.TableSetter);
    
    /// <summary>
    /// Total getter to a worksheet's view element.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement> WorksheetViewGet = Model.Worksheet.WorksheetViewGetter.Instance;
    
    /// <summary>
    /// Curried setter for the view: new view first, then the worksheet element.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorksheetViewSet = Model.Worksheet.WorksheetViewSetter.Instance;
    
    /// <summary>
    /// Total lens on the view built from Model.Worksheet.ViewGetter and ViewSetter.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetViewLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Worksheet.ViewGetter, Model.Worksheet.ViewSetter);
    
    /// <summary>
    /// Lens composition of Model.Worksheet.TableOptionalLens with Model.Worksheet.ViewLens, element
    /// to element, with an XmlElement in the middle. A write reads the current view, sets the table
    /// inside it, then writes that view back onto the worksheet, so both setters run on each
    /// update.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetViewTable = Aether.Compose.Lens.op_GreaterMinusGreater<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>(Aether.Compose.Lens.Lens, Model.Worksheet.TableOptionalLens).Invoke(Model.Worksheet.ViewLens);
    
    /// <summary>
    /// Optional lens at worksheet level, with FSharpOption on both the read and the write side.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetOptionalLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Worksheet.WorksheetOptionalGetter.Instance, Model.Worksheet.WorksheetOptionalSetter.Instance);
    
    /// <summary>
    /// Standalone optional getter: returns None when Model.Worksheet.WorksheetOptionalLensGet finds
    /// nothing.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>> WorksheetOptionalGet = Model.Worksheet.WorksheetOptionalLensGet.Instance;
    
    /// <summary>
    /// Standalone setter taking a bare XmlElement. Paired with the getter above it would form a
    /// prism, but the two are not tupled here.
    /// </summary>
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorksheetOptionalSet = Model.Worksheet.WorksheetOptionalSetIfPresent.Instance;
    
    /// <summary>
    /// Prism from Model.Worksheet.OptionalElementGetter and OptionalElementSetter: option on read,
    /// bare element on write.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetOptionalElement = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Worksheet.OptionalElementGetter, Model.Worksheet.OptionalElementSetter);
    
    /// <summary>
    /// Composes Model.Worksheet.ViewOptionalChildLens with Model.Worksheet.TableLens. The field is
    /// typed with an optional getter and a bare setter, so reads yield None whenever the getter
    /// chain finds nothing.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetTableOptional = Aether.Compose.Lens.op_GreaterMinusGreater<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>(Aether.Compose.Lens.Lens, Model.Worksheet.ViewOptionalChildLens).Invoke(Model.Worksheet.TableLens);
    
    internal static readonly FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>> WorksheetElementsSet = Model.Worksheet.WorksheetElementsSetter.Instance;
    
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetElementsLens = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[]>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Worksheet.WorksheetElementsGetter.Instance, Model.Worksheet.ElementsArrayLens);
    
    /// <summary>
    /// Aether prism composition of Model.Worksheet.ElementsLens after ViewOptionalLens, focusing on
    /// a view's XmlElement[]. The read is None when the first step yields None. Under Aether's
    /// prism composition, a write where that step finds nothing returns the input element
    /// unchanged.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement[]>>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetViewElements = Aether.Compose.Prism.op_GreaterQmarkGreater<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement[], FSharp.Data.Runtime.BaseTypes.XmlElement>(Aether.Compose.Prism.Prism, Model.Worksheet.ElementsLens).Invoke(Model.Worksheet.ViewOptionalLens);
    
    /// <summary>
    /// Optional element lens for a worksheet child. The setter accepts None as well as Some, unlike
    /// the WorksheetOptionalElement prism.
    /// </summary>
    internal static readonly Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>> WorksheetChild = new Tuple<FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>>, FSharpFunc<FSharpOption<FSharp.Data.Runtime.BaseTypes.XmlElement>, FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>(Model.Worksheet.WorksheetChildGetter.Instance, Model.Worksheet.WorksheetChildSetter.Instance);
  }
}
