/*
 * Holds, as static fields, the getter and setter functions used to read and rewrite parts of a
 * published datasource XML tree. It covers the datasource element, its repository location values,
 * its connection and named-connection children, and named-connection fields such as caption,
 * server, database name and username. Each pair follows the Aether layout: a getter from
 * XmlElement to a value, and a curried setter that takes the value, then the element, and returns
 * an XmlElement. Most pairs wrap singleton function objects, and several are joined with Aether's
 * >-> operator so one lens reaches a nested value in a single step. Every field except LoadCount
 * is readonly and set once when the type initializes.
 */
using System;
using System.Diagnostics;
using Pelvazo.Primitives;
using Pelvazo.Collections;
using Microsoft.FSharp.Collections;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Core;

namespace d.k.Modeller.Tableau {
  /// <summary>
  /// Static and internal, so every caller in the assembly shares one set of function objects and no
  /// instance is ever created.
  /// </summary>
  internal  static class PublishedDatasource {

      /// <summary>
      /// Both halves work on options: the finder returns Some element or None, and the setter also
      /// takes an option. A caller writes with Item2.Invoke(opt).Invoke(datasource) and keeps the
      /// returned element.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>> DatasourceOptionLens = new Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.Datasource.RepositoryLocationFinder.Instance, ObmeDor.Tableau.PublishedDatasource.Datasource.RepositoryLocationSetter.Instance);

      /// <summary>
      /// The getter yields an option, but the setter takes a plain XmlElement. That is Aether's
      /// prism shape: a read may find nothing, while a write always supplies a value.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> DatasourceElementOptionLens = new Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.Datasource.OptionalRepositoryLocationGetter.Instance, ObmeDor.Tableau.PublishedDatasource.Datasource.RepositoryLocationComposer.Instance);

      /// <summary>
      /// Has the same option-in, option-out shape as DatasourceOptionLens but wraps the optional
      /// finder and the updater. Swapping one field for the other changes which functions run, even
      /// though the types match.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>> DatasourceOptionSetLens = new Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.Datasource.OptionalRepositoryLocationFinder.Instance, ObmeDor.Tableau.PublishedDatasource.Datasource.RepositoryLocationUpdater.Instance);

      /// <summary>
      /// This getter returns an XmlElement, not an option, so readers of the connection child have
      /// no None case to handle.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> DatasourceElementLens = new Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.Datasource.ConnectionChildGetter.Instance, ObmeDor.Tableau.PublishedDatasource.Datasource.ConnectionChildSetter.Instance);

      /// <summary>
      /// A read of the repository location's Id gives a plain string, so the type cannot signal
      /// that the value is absent.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> RepositoryLocationStringLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.IdGetter.Instance, ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.IdSetter.Instance);

      /// <summary>
      /// DerivedFrom is typed FSharpOption&lt;string&gt;, so a read tells a missing value (None)
      /// apart from a present one, and a write also takes an option.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> RepositoryLocationOptionStringLens = new Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.DerivedFromGetter.Instance, ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.DerivedFromSetter.Instance);

      /// <summary>
      /// The Path pair has the same string-in, string-out shape as RepositoryLocationStringLens.
      /// Only the wrapped functions tell the two apart.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> RepositoryLocationTextLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.PathGetter.Instance, ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.PathSetter.Instance);

      /// <summary>
      /// Reads give a decimal. To write 3, call Item2.Invoke(3m).Invoke(location) and use the
      /// XmlElement it returns.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, decimal>, FSharpFunc<decimal, FSharpFunc<XmlElement, XmlElement>>> RepositoryLocationDecimalLens = new Tuple<FSharpFunc<XmlElement, decimal>, FSharpFunc<decimal, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.RevisionGetter.Instance, ObmeDor.Tableau.PublishedDatasource.RepositoryLocation.RevisionSetter.Instance);

      /// <summary>
      /// Holds only the getter half of the named-connections child access, as a bare function
      /// rather than a tuple. ConnectionSecondLens holds the matching setter.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, XmlElement> ConnectionFirstLens = ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionsChildGetter.Instance;

      /// <summary>
      /// This setter is curried like the tuple setters: Invoke(child) gives a function that takes
      /// the parent element and returns an XmlElement.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>> ConnectionSecondLens = ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionsChildSetter.Instance;

      /// <summary>
      /// Built from the NamedConnectionGetter and NamedConnectionSetter members themselves, not
      /// from singleton Instance fields as most pairs here are.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> ConnectionPairLens = new Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionGetter, ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionSetter);

      /// <summary>
      /// Getter half of the named-connection child access, kept apart from its setter in
      /// ConnectionFourthLens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, XmlElement> ConnectionThirdLens = ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionChildGetter.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>> ConnectionFourthLens = ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionChildSetter.Instance;

      /// <summary>
      /// Pairs the NamedConnectionsGetter and NamedConnectionsSetter members into one lens on the
      /// connections element.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> ConnectionRangeLens = new Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionsGetter, ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionsSetter);

      /// <summary>
      /// Joins NamedConnectionsLens and NamedConnectionLens with Aether's &gt;-&gt; operator, and
      /// every type argument is XmlElement. A get runs the outer getter, then the inner one. A set
      /// reads the intermediate element, applies the inner setter to it, then stores the result
      /// with the outer setter. Callers therefore never chain the two pairs by hand.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> ConnectionComposedLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, XmlElement, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionsLens).Invoke(ObmeDor.Tableau.PublishedDatasource.Connection.NamedConnectionLens);

      /// <summary>
      /// Lens on a named connection's connection child, built from that type's singleton getter and
      /// setter.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionPairLens = new Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.ConnectionChildGetter.Instance, ObmeDor.Tableau.PublishedDatasource.NamedConnection.ConnectionChildSetter.Instance);

      /// <summary>
      /// The caption pair, read and written as a plain string.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionStringPairLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.CaptionGetter.Instance, ObmeDor.Tableau.PublishedDatasource.NamedConnection.CaptionSetter.Instance);

      /// <summary>
      /// Bare getter for the workgroup auth mode. NamedConnectionSecondLens holds the matching
      /// curried setter, and together they match the tuple fields' layout.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, string> NamedConnectionFirstLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.WorkgroupAuthModeGetter.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> NamedConnectionSecondLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.WorkgroupAuthModeSetter.Instance;

      /// <summary>
      /// Uses the CaptionValueGetter and CaptionValueSetter members rather than the singleton
      /// caption functions in NamedConnectionStringPairLens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionStringTupleLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.CaptionValueGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.CaptionValueSetter);

      /// <summary>
      /// Joins CaptionLens with the Connection lens into one lens whose value is a string. A caller
      /// can then read or replace the caption starting from the outer element.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionNameLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, string, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.CaptionLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// The minimum driver version is optional. This getter returns None when it yields no value,
      /// and NamedConnectionFourthLens takes an option to write.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, FSharpOption<string>> NamedConnectionThirdLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.MinimumDriverVersionGetter2.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>> NamedConnectionFourthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.MinimumDriverVersionSetter2.Instance;

      /// <summary>
      /// Option-valued tuple over the MinimumDriverVersionGetter and MinimumDriverVersionSetter
      /// members.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionOptionTupleLens = new Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.MinimumDriverVersionGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.MinimumDriverVersionSetter);

      /// <summary>
      /// Joins MinimumDriverVersionLens with the Connection lens. The value type stays
      /// FSharpOption&lt;string&gt;, so a read through the joined lens can still return None.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionOptionLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, FSharpOption<string>, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.MinimumDriverVersionLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// Bare getter for the authentication string, with its setter in NamedConnectionSixthLens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, string> NamedConnectionFifthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.AuthenticationGetter2.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> NamedConnectionSixthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.AuthenticationSetter2.Instance;

      /// <summary>
      /// Tuple over the AuthenticationGetter and AuthenticationSetter members.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionStringTupleTwoLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.AuthenticationGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.AuthenticationSetter);

      /// <summary>
      /// Joins AuthenticationLens with the Connection lens, so the authentication string can be
      /// read or set from the outer element in one step.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionAddressLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, string, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.AuthenticationLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// Bare ServerOauth getter, with its setter in NamedConnectionEighthLens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, string> NamedConnectionSeventhLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerOauthGetter2.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> NamedConnectionEighthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerOauthSetter2.Instance;

      /// <summary>
      /// Tuple over the ServerOauthGetter and ServerOauthSetter members.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionPathLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerOauthGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerOauthSetter);

      /// <summary>
      /// Joins ServerOauthLens with the Connection lens into one string lens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionRangeLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, string, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerOauthLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// Bare Server getter, with its setter in NamedConnectionTenthLens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, string> NamedConnectionNinthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerGetter2.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> NamedConnectionTenthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerSetter2.Instance;

      /// <summary>
      /// Tuple over the ServerGetter and ServerSetter members.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionValueLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerSetter);

      /// <summary>
      /// Joins ServerLens with the Connection lens. A set through it applies the server setter to
      /// the intermediate element, then writes that element back through the Connection setter.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionUpdateLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, string, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.ServerLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// Bare DatabaseName getter, with its setter in NamedConnectionTwelfthLens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, string> NamedConnectionEleventhLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.DatabaseNameGetter2.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> NamedConnectionTwelfthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.DatabaseNameSetter2.Instance;

      /// <summary>
      /// Tuple over the DatabaseNameGetter and DatabaseNameSetter members.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionKeyLens = new Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.DatabaseNameGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.DatabaseNameSetter);

      /// <summary>
      /// Joins DatabaseNameLens with the Connection lens into one string lens.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionTargetLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, string, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.DatabaseNameLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// The username is optional. This getter returns an FSharpOption&lt;string&gt;, and
      /// NamedConnectionFourteenthLens takes an option to write.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<XmlElement, FSharpOption<string>> NamedConnectionThirteenthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.UsernameGetter2.Instance;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>> NamedConnectionFourteenthLens = ObmeDor.Tableau.PublishedDatasource.NamedConnection.UsernameSetter2.Instance;

      /// <summary>
      /// Option-valued tuple over the UsernameGetter and UsernameSetter members.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionAmyLens = new Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>>(ObmeDor.Tableau.PublishedDatasource.NamedConnection.UsernameGetter, ObmeDor.Tableau.PublishedDatasource.NamedConnection.UsernameSetter);

      /// <summary>
      /// Joins UsernameLens with the Connection lens, keeping the option value type, so callers
      /// must handle None on read.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static readonly Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionAnaLens = Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, FSharpOption<string>, XmlElement>(Aether.Compose.Lens.Lens, ObmeDor.Tableau.PublishedDatasource.NamedConnection.UsernameLens).Invoke(ObmeDor.Tableau.PublishedDatasource.NamedConnection.Connection);

      /// <summary>
      /// The only field here that is not readonly. It starts at zero and can change after type
      /// initialization, and it is one static value shared across the assembly.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal  static int LoadCount;
  }
}
