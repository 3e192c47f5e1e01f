/*
 * Reads and updates attributes and child elements of a datasource XML tree through FSharp.Data's
 * XmlElement, using getter and setter pairs (lenses) kept as tuples. Getter classes read one
 * attribute or child. A required attribute raises an error through TextRuntime.GetNonOptionalValue
 * when it is missing, while an optional one comes back as an FSharpOption whose None is null.
 * Setter classes never edit their input: they deep-copy the element, change the copy and return
 * it, except that optional setters return the input itself when there is nothing to remove. Each
 * function class shares a single stateless Instance.
 */
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ObmeDor.Tableau{
  internal static partial class PublishedDatasource{
    /// <summary>
    /// Groups access to a named-connection element. Each property returns a tuple, or one half of a
    /// tuple, held in d.k.Modeller.Tableau.PublishedDatasource; the nested classes below do the
    /// actual attribute reads and copy-on-write writes. In every tuple, Item1 reads a value from an
    /// XmlElement. Item2 takes the new value first and then the element, and returns an updated
    /// element, so it can be partially applied with only the value.
    /// </summary>
    internal static class NamedConnection{
      /// <summary>
      /// Child-element pair: the getter yields an XmlElement, and the setter takes a replacement
      /// XmlElement before the element it is applied to.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> Connection { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionPairLens; } }
      /// <summary>
      /// Plain string pairs like this one, unlike the FSharpOption pairs further down, have no way
      /// to express absence in their type.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> Caption { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionStringPairLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> WorkgroupAuthMode { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionNameLens; } }
      /// <summary>
      /// Exposing a half on its own lets a caller read without unpacking Item1 of a tuple.
      /// </summary>
      internal static FSharpFunc<XmlElement, string> CaptionValueGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionFirstLens; } }
      /// <summary>
      /// Setter half, curried: apply it to the new string, then to the element to update.
      /// </summary>
      internal static FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> CaptionValueSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionSecondLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> CaptionLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionStringTupleLens; } }
      /// <summary>
      /// Option-typed pair: the setter's FSharpOption parameter lets None stand for absence, and
      /// the option setters defined in this class treat None as removing the attribute.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> MinimumDriverVersion { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionOptionLens; } }
      internal static FSharpFunc<XmlElement, FSharpOption<string>> MinimumDriverVersionGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionThirdLens; } }
      internal static FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>> MinimumDriverVersionSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionFourthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> MinimumDriverVersionLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionOptionTupleLens; } }
      /// <summary>
      /// Authentication, ServerOauth, Server and DatabaseName all follow the same four-member
      /// shape: a pair, a getter, a setter and a second pair, each typed on string.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> Authentication { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionAddressLens; } }
      internal static FSharpFunc<XmlElement, string> AuthenticationGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionFifthLens; } }
      internal static FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> AuthenticationSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionSixthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> AuthenticationLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionStringTupleTwoLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> ServerOauth { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionRangeLens; } }
      internal static FSharpFunc<XmlElement, string> ServerOauthGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionSeventhLens; } }
      internal static FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> ServerOauthSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionEighthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> ServerOauthLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionPathLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> Server { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionUpdateLens; } }
      internal static FSharpFunc<XmlElement, string> ServerGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionNinthLens; } }
      internal static FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> ServerSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionTenthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> ServerLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionValueLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> DatabaseName { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionTargetLens; } }
      internal static FSharpFunc<XmlElement, string> DatabaseNameGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionEleventhLens; } }
      internal static FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>> DatabaseNameSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionTwelfthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> DatabaseNameLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionKeyLens; } }
      /// <summary>
      /// Username uses the optional shape again, like MinimumDriverVersion, so reads may return
      /// null (None).
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> Username { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionAnaLens; } }
      internal static FSharpFunc<XmlElement, FSharpOption<string>> UsernameGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionThirteenthLens; } }
      internal static FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>> UsernameSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionFourteenthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> UsernameLens { get { return d.k.Modeller.Tableau.PublishedDatasource.NamedConnectionAmyLens; } }

      /// <summary>
      /// Reads the child element named connection from the element passed in. XmlRuntime.GetChild
      /// is given only the local name, and its result is cast back to XmlElement.
      /// </summary>
      [Serializable]
      internal sealed class ConnectionChildGetter : FSharpFunc<XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ConnectionChildGetter() { }
        /// <summary>
        /// There is no fallback: any failure to locate the child comes from XmlRuntime.GetChild
        /// itself.
        /// </summary>
        public override XmlElement Invoke(XmlElement x) { return (XmlElement)XmlRuntime.GetChild(x, "connection"); } 
        /// <summary>
        /// The class holds no state, so one shared instance is enough for all callers.
        /// </summary>
        internal static readonly NamedConnection.ConnectionChildGetter Instance = new NamedConnection.ConnectionChildGetter();
      }      [Serializable]
      internal sealed class ConnectionChildSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ConnectionChildSetter() { }
        /// <summary>
        /// Replaces the connection child on a copy. The XElement copy constructor deep-copies
        /// currentObject, the copy is wrapped with XmlElement.Create, and the child is then looked
        /// up in the copy, so ReplaceWith edits only the copy's tree. Example: given
        /// &lt;named-connection&gt;&lt;connection a='1'/&gt;&lt;/named-connection&gt; and newValue
        /// &lt;connection a='2'/&gt;, the result is a new named-connection holding a='2', and the
        /// input still holds a='1'.
        /// </summary>
        public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject) {
          XmlElement x;
          // Copy first: editing currentObject.XElement in place would change the element for every
          // other reference to it.
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          ((XmlElement)XmlRuntime.GetChild(x, "connection")).XElement.ReplaceWith(newValue.XElement);
          // The returned element is the edited copy, not currentObject.
          return x;
        } 
        internal static readonly NamedConnection.ConnectionChildSetter Instance = new NamedConnection.ConnectionChildSetter();
      }      [Serializable]
      internal sealed class CaptionGetter : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal CaptionGetter() { }
        /// <summary>
        /// Reads the required caption attribute. TryGetAttribute yields None when the attribute is
        /// absent, and GetNonOptionalValue then raises an error whose message uses the label
        /// "Attribute caption". When the attribute is present, its string is returned.
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "caption");
          return TextRuntime.GetNonOptionalValue<string>("Attribute caption", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly NamedConnection.CaptionGetter Instance = new NamedConnection.CaptionGetter();
      }      [Serializable]
      internal sealed class CaptionSetter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal CaptionSetter() { }
        /// <summary>
        /// Writes caption on a deep copy. SetAttributeValue adds the attribute when it is missing
        /// and overwrites it otherwise. A null newValue removes the attribute instead, because LINQ
        /// to XML treats a null value as removal.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("caption"), newValue);
          return x;
        } 
        internal static readonly NamedConnection.CaptionSetter Instance = new NamedConnection.CaptionSetter();
      }      [Serializable]
      internal sealed class WorkgroupAuthModeGetter : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal WorkgroupAuthModeGetter() { }
        /// <summary>
        /// The label given to GetNonOptionalValue only shapes the error text. The attribute that is
        /// actually read is fixed by the TryGetAttribute call, here workgroup-auth-mode.
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "workgroup-auth-mode");
          return TextRuntime.GetNonOptionalValue<string>("Attribute workgroup-auth-mode", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly NamedConnection.WorkgroupAuthModeGetter Instance = new NamedConnection.WorkgroupAuthModeGetter();
      }      [Serializable]
      internal sealed class WorkgroupAuthModeSetter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal WorkgroupAuthModeSetter() { }
        /// <summary>
        /// XName.Get is called without a namespace, so only an unprefixed workgroup-auth-mode
        /// attribute is written or overwritten.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("workgroup-auth-mode"), newValue);
          return x;
        } 
        internal static readonly NamedConnection.WorkgroupAuthModeSetter Instance = new NamedConnection.WorkgroupAuthModeSetter();
      }      [Serializable]
      internal sealed class MinimumDriverVersionGetter2 : FSharpFunc<XmlElement, FSharpOption<string>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal MinimumDriverVersionGetter2() { }
        /// <summary>
        /// Optional read: a missing minimum-driver-version comes back as null (None) rather than as
        /// an error, so callers must test it before using Value.
        /// </summary>
        public override FSharpOption<string> Invoke(XmlElement x) { return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(x, "minimum-driver-version")); } 
        internal static readonly NamedConnection.MinimumDriverVersionGetter2 Instance = new NamedConnection.MinimumDriverVersionGetter2();
      }      [Serializable]
      internal sealed class MinimumDriverVersionSetter2 : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal MinimumDriverVersionSetter2() { }
        /// <summary>
        /// Handles three cases. None with the attribute already absent returns currentObject
        /// itself, with no copy made. None with the attribute present returns a copy with the
        /// attribute removed. Some v returns a copy with the attribute set to v. Example: for &lt;x
        /// minimum-driver-version='1.0'/&gt;, None gives a new &lt;x/&gt; and Some "2.0" gives a
        /// new &lt;x minimum-driver-version='2.0'/&gt;; the input keeps 1.0 in both cases.
        /// </summary>
        public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject) {
          // The current value is read only to decide whether None requires any work.
          FSharpOption<string> propertyValue = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(currentObject, "minimum-driver-version"));
          if (newValue == null)  {
            // The early return keeps the input's identity, because nothing needs removing and no
            // clone is built.
            if (propertyValue == null)  { return currentObject; } 
            XElement cloneInner = new XElement(currentObject.XElement);
            XmlElement cleared = (XmlElement)XmlElement.Create(cloneInner);
            // Passing null to SetAttributeValue deletes the attribute from the copy.
            cleared.XElement.SetAttributeValue(XName.Get("minimum-driver-version"), null);
            return cleared;
          } 
          // newValue is Some at this point, so reading Value cannot fail.
          string value = newValue.Value;
          XElement clone = new XElement(currentObject.XElement);
          XmlElement x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("minimum-driver-version"), value);
          return x;
        } 
        internal static readonly NamedConnection.MinimumDriverVersionSetter2 Instance = new NamedConnection.MinimumDriverVersionSetter2();
      }      [Serializable]
      internal sealed class AuthenticationGetter2 : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal AuthenticationGetter2() { }
        /// <summary>
        /// Required read of authentication; a missing attribute fails the same way as in
        /// CaptionGetter, with the label "Attribute authentication".
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "authentication");
          return TextRuntime.GetNonOptionalValue<string>("Attribute authentication", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly NamedConnection.AuthenticationGetter2 Instance = new NamedConnection.AuthenticationGetter2();
      }      [Serializable]
      internal sealed class AuthenticationSetter2 : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal AuthenticationSetter2() { }
        /// <summary>
        /// Unlike the option setters, this setter clones even when the new value equals the current
        /// one, so every call returns a fresh element.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("authentication"), newValue);
          return x;
        } 
        internal static readonly NamedConnection.AuthenticationSetter2 Instance = new NamedConnection.AuthenticationSetter2();
      }      [Serializable]
      internal sealed class ServerOauthGetter2 : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ServerOauthGetter2() { }
        /// <summary>
        /// Required read of server-oauth. The hyphenated name is passed as an ordinary local name,
        /// with no namespace.
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "server-oauth");
          return TextRuntime.GetNonOptionalValue<string>("Attribute server-oauth", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly NamedConnection.ServerOauthGetter2 Instance = new NamedConnection.ServerOauthGetter2();
      }      [Serializable]
      internal sealed class ServerOauthSetter2 : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ServerOauthSetter2() { }
        /// <summary>
        /// Copy-on-write update of server-oauth; a null newValue removes the attribute from the
        /// copy rather than writing an empty value.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("server-oauth"), newValue);
          return x;
        } 
        internal static readonly NamedConnection.ServerOauthSetter2 Instance = new NamedConnection.ServerOauthSetter2();
      }      [Serializable]
      internal sealed class ServerGetter2 : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ServerGetter2() { }
        /// <summary>
        /// Required read of the server attribute, which raises GetNonOptionalValue's error when
        /// server is missing.
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "server");
          return TextRuntime.GetNonOptionalValue<string>("Attribute server", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly NamedConnection.ServerGetter2 Instance = new NamedConnection.ServerGetter2();
      }      [Serializable]
      internal sealed class ServerSetter2 : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ServerSetter2() { }
        /// <summary>
        /// Sets server on a deep copy; the input element keeps its old value.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("server"), newValue);
          return x;
        } 
        internal static readonly NamedConnection.ServerSetter2 Instance = new NamedConnection.ServerSetter2();
      }      [Serializable]
      internal sealed class DatabaseNameGetter2 : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DatabaseNameGetter2() { }
        /// <summary>
        /// The attribute read here is dbname, which is not spelled like the class name. The literal
        /// in this getter and the one in DatabaseNameSetter2 must stay identical, or a write will
        /// not be visible to a read.
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "dbname");
          return TextRuntime.GetNonOptionalValue<string>("Attribute dbname", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly NamedConnection.DatabaseNameGetter2 Instance = new NamedConnection.DatabaseNameGetter2();
      }      [Serializable]
      internal sealed class DatabaseNameSetter2 : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DatabaseNameSetter2() { }
        /// <summary>
        /// Writes dbname, the same literal that DatabaseNameGetter2 reads, onto a copy of
        /// currentObject.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("dbname"), newValue);
          return x;
        } 
        internal static readonly NamedConnection.DatabaseNameSetter2 Instance = new NamedConnection.DatabaseNameSetter2();
      }      [Serializable]
      internal sealed class UsernameGetter2 : FSharpFunc<XmlElement, FSharpOption<string>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal UsernameGetter2() { }
        /// <summary>
        /// Optional read of username; an absent attribute yields null (None).
        /// </summary>
        public override FSharpOption<string> Invoke(XmlElement x) { return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(x, "username")); } 
        internal static readonly NamedConnection.UsernameGetter2 Instance = new NamedConnection.UsernameGetter2();
      }      [Serializable]
      internal sealed class UsernameSetter2 : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal UsernameSetter2() { }
        /// <summary>
        /// Mirrors MinimumDriverVersionSetter2 for username. None with no existing username is the
        /// only path that returns the input object unchanged; every other path returns a new copy.
        /// </summary>
        public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject) {
          FSharpOption<string> propertyValue = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(currentObject, "username"));
          if (newValue == null)  {
            if (propertyValue == null)  { return currentObject; } 
            XElement cloneInner = new XElement(currentObject.XElement);
            XmlElement cleared = (XmlElement)XmlElement.Create(cloneInner);
            cleared.XElement.SetAttributeValue(XName.Get("username"), null);
            return cleared;
          } 
          string value = newValue.Value;
          XElement clone = new XElement(currentObject.XElement);
          XmlElement x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("username"), value);
          return x;
        } 
        internal static readonly NamedConnection.UsernameSetter2 Instance = new NamedConnection.UsernameSetter2();
      }    }    internal static class Connection{
      /// <summary>
      /// Child-element access for the named-connections and named-connection levels. The properties
      /// return pairs or pair halves held in d.k.Modeller.Tableau.PublishedDatasource, and each
      /// nested class reads or replaces exactly one child level.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> NamedConnection { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionComposedLens; } }
      internal static FSharpFunc<XmlElement, XmlElement> NamedConnectionGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionFirstLens; } }
      internal static FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>> NamedConnectionSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionSecondLens; } }
      internal static Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionLens { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionPairLens; } }
      /// <summary>
      /// Separate halves for the plural named-connections level, typed on XmlElement like the
      /// singular ones above.
      /// </summary>
      internal static FSharpFunc<XmlElement, XmlElement> NamedConnectionsGetter { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionThirdLens; } }
      internal static FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>> NamedConnectionsSetter { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionFourthLens; } }
      internal static Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionsLens { get { return d.k.Modeller.Tableau.PublishedDatasource.ConnectionRangeLens; } }

      [Serializable]
      internal sealed class NamedConnectionsChildGetter : FSharpFunc<XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal NamedConnectionsChildGetter() { }
        /// <summary>
        /// Looks for a named-connections child of x and returns it as an XmlElement.
        /// </summary>
        public override XmlElement Invoke(XmlElement x) { return (XmlElement)XmlRuntime.GetChild(x, "named-connections"); } 
        internal static readonly Connection.NamedConnectionsChildGetter Instance = new Connection.NamedConnectionsChildGetter();
      }      [Serializable]
      internal sealed class NamedConnectionsChildSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal NamedConnectionsChildSetter() { }
        /// <summary>
        /// Replaces named-connections inside a deep copy of currentObject. The child is found in
        /// the copy, not in the original, so the caller's tree is left unchanged.
        /// </summary>
        public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          ((XmlElement)XmlRuntime.GetChild(x, "named-connections")).XElement.ReplaceWith(newValue.XElement);
          return x;
        } 
        internal static readonly Connection.NamedConnectionsChildSetter Instance = new Connection.NamedConnectionsChildSetter();
      }      [Serializable]
      internal sealed class NamedConnectionChildGetter : FSharpFunc<XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal NamedConnectionChildGetter() { }
        /// <summary>
        /// The element name here is the singular named-connection, which differs by one letter from
        /// the plural named-connections used by NamedConnectionsChildGetter.
        /// </summary>
        public override XmlElement Invoke(XmlElement x) { return (XmlElement)XmlRuntime.GetChild(x, "named-connection"); } 
        internal static readonly Connection.NamedConnectionChildGetter Instance = new Connection.NamedConnectionChildGetter();
      }      [Serializable]
      internal sealed class NamedConnectionChildSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal NamedConnectionChildSetter() { }
        /// <summary>
        /// Same copy-then-replace steps as NamedConnectionsChildSetter, targeting the singular
        /// named-connection child.
        /// </summary>
        public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          ((XmlElement)XmlRuntime.GetChild(x, "named-connection")).XElement.ReplaceWith(newValue.XElement);
          return x;
        } 
        internal static readonly Connection.NamedConnectionChildSetter Instance = new Connection.NamedConnectionChildSetter();
      }    }    internal static class RepositoryLocation{
      /// <summary>
      /// Attribute access for a repository-location element: id and path as required strings,
      /// derived-from as an optional string, and revision as a decimal.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> Id { get { return d.k.Modeller.Tableau.PublishedDatasource.RepositoryLocationStringLens; } }
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<string>>, FSharpFunc<FSharpOption<string>, FSharpFunc<XmlElement, XmlElement>>> DerivedFrom { get { return d.k.Modeller.Tableau.PublishedDatasource.RepositoryLocationOptionStringLens; } }
      internal static Tuple<FSharpFunc<XmlElement, string>, FSharpFunc<string, FSharpFunc<XmlElement, XmlElement>>> Path { get { return d.k.Modeller.Tableau.PublishedDatasource.RepositoryLocationTextLens; } }
      /// <summary>
      /// The only pair in this file typed on decimal; its getter parses text and its setter formats
      /// a number.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, decimal>, FSharpFunc<decimal, FSharpFunc<XmlElement, XmlElement>>> Revision { get { return d.k.Modeller.Tableau.PublishedDatasource.RepositoryLocationDecimalLens; } }

      [Serializable]
      internal sealed class IdGetter : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal IdGetter() { }
        /// <summary>
        /// Required id read; absence fails with the label "Attribute id".
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "id");
          return TextRuntime.GetNonOptionalValue<string>("Attribute id", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly RepositoryLocation.IdGetter Instance = new RepositoryLocation.IdGetter();
      }      [Serializable]
      internal sealed class IdSetter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal IdSetter() { }
        /// <summary>
        /// Sets id on a copy; callers must use the returned element to see the change.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("id"), newValue);
          return x;
        } 
        internal static readonly RepositoryLocation.IdSetter Instance = new RepositoryLocation.IdSetter();
      }      [Serializable]
      internal sealed class DerivedFromGetter : FSharpFunc<XmlElement, FSharpOption<string>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DerivedFromGetter() { }
        /// <summary>
        /// Optional derived-from read; a missing attribute gives null (None).
        /// </summary>
        public override FSharpOption<string> Invoke(XmlElement x) { return TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(x, "derived-from")); } 
        internal static readonly RepositoryLocation.DerivedFromGetter Instance = new RepositoryLocation.DerivedFromGetter();
      }      [Serializable]
      internal sealed class DerivedFromSetter : OptimizedClosures.FSharpFunc<FSharpOption<string>, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DerivedFromSetter() { }
        /// <summary>
        /// Same three-way logic as the other option setters. Example: None on an element with no
        /// derived-from returns the input as is; None on an element with derived-from='a' returns a
        /// copy without it; Some "b" returns a copy with derived-from='b'.
        /// </summary>
        public override XmlElement Invoke(FSharpOption<string> newValue, XmlElement currentObject) {
          FSharpOption<string> propertyValue = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(currentObject, "derived-from"));
          if (newValue == null)  {
            if (propertyValue == null)  { return currentObject; } 
            XElement cloneInner = new XElement(currentObject.XElement);
            XmlElement cleared = (XmlElement)XmlElement.Create(cloneInner);
            cleared.XElement.SetAttributeValue(XName.Get("derived-from"), null);
            return cleared;
          } 
          string value = newValue.Value;
          XElement clone = new XElement(currentObject.XElement);
          XmlElement x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("derived-from"), value);
          return x;
        } 
        internal static readonly RepositoryLocation.DerivedFromSetter Instance = new RepositoryLocation.DerivedFromSetter();
      }      [Serializable]
      internal sealed class PathGetter : FSharpFunc<XmlElement, string> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal PathGetter() { }
        /// <summary>
        /// Required read of the path attribute, failing with "Attribute path" when it is absent.
        /// </summary>
        public override string Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "path");
          return TextRuntime.GetNonOptionalValue<string>("Attribute path", TextRuntime.ConvertString(o), o);
        } 
        internal static readonly RepositoryLocation.PathGetter Instance = new RepositoryLocation.PathGetter();
      }      [Serializable]
      internal sealed class PathSetter : OptimizedClosures.FSharpFunc<string, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal PathSetter() { }
        /// <summary>
        /// Sets path on a deep copy of currentObject.
        /// </summary>
        public override XmlElement Invoke(string newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("path"), newValue);
          return x;
        } 
        internal static readonly RepositoryLocation.PathSetter Instance = new RepositoryLocation.PathSetter();
      }      [Serializable]
      internal sealed class RevisionGetter : FSharpFunc<XmlElement, decimal> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RevisionGetter() { }
        /// <summary>
        /// Parses revision as a decimal through TextRuntime.ConvertDecimal. GetNonOptionalValue
        /// receives both the parsed option and the raw text o, so it can tell the two failures
        /// apart. Example: revision="3" gives 3m; revision="abc" parses to None while o is Some,
        /// giving an error that quotes the bad text; a missing attribute has both None, giving a
        /// missing-attribute error.
        /// </summary>
        public override decimal Invoke(XmlElement x) {
          FSharpOption<string> o = XmlRuntime.TryGetAttribute(x, "revision");
          return TextRuntime.GetNonOptionalValue<decimal>("Attribute revision", TextRuntime.ConvertDecimal("", o), o);
        } 
        internal static readonly RepositoryLocation.RevisionGetter Instance = new RepositoryLocation.RevisionGetter();
      }      [Serializable]
      internal sealed class RevisionSetter : OptimizedClosures.FSharpFunc<decimal, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RevisionSetter() { }
        /// <summary>
        /// SetAttributeValue turns the decimal into text in invariant form, for example 1.5m
        /// becomes "1.5", so RevisionGetter can parse it again.
        /// </summary>
        public override XmlElement Invoke(decimal newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          x.XElement.SetAttributeValue(XName.Get("revision"), newValue);
          return x;
        } 
        internal static readonly RepositoryLocation.RevisionSetter Instance = new RepositoryLocation.RevisionSetter();
      }    }    internal static partial class Datasource{
      /// <summary>
      /// Handles a datasource element's optional repository-location child and its connection
      /// child. abt and abu each take an element and return an FSharpOption&lt;XmlElement&gt;,
      /// where null means not found; the finder classes wrap them, and the setters use them to find
      /// the node to remove or replace.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>> RepositoryLocation { get { return d.k.Modeller.Tableau.PublishedDatasource.DatasourceOptionLens; } }
      /// <summary>
      /// The setter half of this pair takes a plain XmlElement rather than an option, so it can
      /// only supply a value, never clear one.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> RepositoryLocationPrism { get { return d.k.Modeller.Tableau.PublishedDatasource.DatasourceElementOptionLens; } }
      internal static Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>> OptionalRepositoryLocationLens { get { return d.k.Modeller.Tableau.PublishedDatasource.DatasourceOptionSetLens; } }
      /// <summary>
      /// Connection pair for the required child, in the same (getter, curried setter) form as the
      /// child pairs above.
      /// </summary>
      internal static Tuple<FSharpFunc<XmlElement, XmlElement>, FSharpFunc<XmlElement, FSharpFunc<XmlElement, XmlElement>>> Connection { get { return d.k.Modeller.Tableau.PublishedDatasource.DatasourceElementLens; } }

      /// <summary>
      /// Four cases, decided by whether abu finds a match on currentObject and whether newValue is
      /// None. Absent and None: the input is returned. Absent and Some s: a copy is returned with s
      /// appended. Present and None: a copy is returned with the match removed. Present and Some v:
      /// a copy is returned with the match replaced by v. Example: for &lt;datasource/&gt; and Some
      /// &lt;repository-location id='1'/&gt;, the result is
      /// &lt;datasource&gt;&lt;repository-location id='1'/&gt;&lt;/datasource&gt;.
      /// </summary>
      internal static XmlElement SetRepositoryLocationOption(FSharpOption<XmlElement> newValue, XmlElement currentObject) {
        // abu on the original only chooses the case; the node that gets edited is looked up again
        // on the copy.
        if (abu(currentObject) == null) {
          if (newValue == null) { return currentObject; } 
          XmlElement s = newValue.Value;
          XElement cloneInner_1 = new XElement(currentObject.XElement);
          XmlElement x = (XmlElement)XmlElement.Create(cloneInner_1);
          // Add puts s after the copy's existing children, so a newly added element always lands
          // last.
          x.XElement.Add(s.XElement);
          return x;
        } 
        XmlElement v;
        XElement clone;
        if (newValue == null) { 
          XElement cloneInner = new XElement(currentObject.XElement);
          // The remove that follows runs abu again on the copy, because the node to delete must
          // belong to the copy's tree; removing the match from currentObject would change the
          // input. OptionModule.GetValue throws if that lookup returns None.
          v = (XmlElement)XmlElement.Create(cloneInner);
          ((XmlElement)OptionModule.GetValue<XmlElement>(abu(v))).XElement.Remove();
          return v;
        } 
        v = newValue.Value;
        clone = new XElement(currentObject.XElement);
        XmlElement x_1;
        // As with removal, the replacement target is found on the copy x_1, and ReplaceWith swaps
        // it for v in place, at the same position among its siblings.
        x_1 = (XmlElement)XmlElement.Create(clone);
        ((XmlElement)OptionModule.GetValue<XmlElement>(abu(x_1))).XElement.ReplaceWith(v.XElement);
        return x_1;
      } 

      [Serializable]
      internal static class IdentityFunction {
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        internal static XmlElement Invoke(XmlElement t) { return t; }
      }      [Serializable]
      internal sealed class RepositoryLocationFinder : FSharpFunc<XmlElement, FSharpOption<XmlElement>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RepositoryLocationFinder() { }
        /// <summary>
        /// Wraps abt, so this finder and RepositoryLocationSetter use the same lookup.
        /// </summary>
        public override FSharpOption<XmlElement> Invoke(XmlElement wb) { return Datasource.abt(wb); } 
        internal static readonly Datasource.RepositoryLocationFinder Instance = new Datasource.RepositoryLocationFinder();
      }      [Serializable]
      internal sealed class RepositoryLocationSetter : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RepositoryLocationSetter() { }
        /// <summary>
        /// Same four-case logic as SetRepositoryLocationOption, but it locates the element with abt
        /// instead of abu. A change to one method does not carry over to the other.
        /// </summary>
        public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject) {
          if (Datasource.abt(currentObject) == null) {
            if (newValue == null) { return currentObject; } 
            XmlElement s = newValue.Value;
            XElement cloneInner_1 = new XElement(currentObject.XElement);
            XmlElement x = (XmlElement)XmlElement.Create(cloneInner_1);
            x.XElement.Add(s.XElement);
            return x;
          } 
          XmlElement v;
          XElement clone;
          if (newValue == null) { 
            XElement cloneInner = new XElement(currentObject.XElement);
            v = (XmlElement)XmlElement.Create(cloneInner);
            ((XmlElement)OptionModule.GetValue<XmlElement>(Datasource.abt(v))).XElement.Remove();
            return v;
          } 
          v = newValue.Value;
          clone = new XElement(currentObject.XElement);
          XmlElement x_1;
          x_1 = (XmlElement)XmlElement.Create(clone);
          ((XmlElement)OptionModule.GetValue<XmlElement>(Datasource.abt(x_1))).XElement.ReplaceWith(v.XElement);
          return x_1;
        } 
        internal static readonly Datasource.RepositoryLocationSetter Instance = new Datasource.RepositoryLocationSetter();
      }      [Serializable]
      internal static class IdentityHelper {
        /// <summary>
        /// Returns its argument unchanged, like IdentityFunction.
        /// </summary>
        internal static XmlElement Invoke(XmlElement t) { return t; }
      }      [Serializable]
      internal sealed class OptionalRepositoryLocationFinder : FSharpFunc<XmlElement, FSharpOption<XmlElement>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal OptionalRepositoryLocationFinder() { }
        /// <summary>
        /// Wraps abu, the same lookup that SetRepositoryLocationOption uses to choose its case.
        /// </summary>
        public override FSharpOption<XmlElement> Invoke(XmlElement wb) { return Datasource.abu(wb); } 
        internal static readonly Datasource.OptionalRepositoryLocationFinder Instance = new Datasource.OptionalRepositoryLocationFinder();
      }      [Serializable]
      internal sealed class RepositoryLocationUpdater : OptimizedClosures.FSharpFunc<FSharpOption<XmlElement>, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RepositoryLocationUpdater() { }
        /// <summary>
        /// Delegates the whole update to SetRepositoryLocationOption, so the two stay in step.
        /// </summary>
        public override XmlElement Invoke(FSharpOption<XmlElement> newValue, XmlElement currentObject) { return Datasource.SetRepositoryLocationOption(newValue, currentObject); } 
        internal static readonly Datasource.RepositoryLocationUpdater Instance = new Datasource.RepositoryLocationUpdater();
      }      [Serializable]
      internal sealed class LensGetterSelector : FSharpFunc<Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>>, FSharpFunc<XmlElement, FSharpOption<XmlElement>>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal LensGetterSelector() { }
        /// <summary>
        /// Given a pair, returns its first item, the getter; the setter half is ignored.
        /// </summary>
        public override FSharpFunc<XmlElement, FSharpOption<XmlElement>> Invoke(Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>> tupledArg) { return tupledArg.Item1; } 
        internal static readonly Datasource.LensGetterSelector Instance = new Datasource.LensGetterSelector();
      }      [Serializable]
      internal sealed class OptionalRepositoryLocationGetter : FSharpFunc<XmlElement, FSharpOption<XmlElement>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal OptionalRepositoryLocationGetter() { }
        /// <summary>
        /// InvokeFast applies LensGetterSelector to the OptionalRepositoryLocationLens tuple and
        /// then applies the getter it returns to a. The result is the same as
        /// OptionalRepositoryLocationLens.Item1 applied to a, and the pair is read from its
        /// property on each call.
        /// </summary>
        public override FSharpOption<XmlElement> Invoke(XmlElement a) { return FSharpFunc<Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>>, XmlElement>.InvokeFast<FSharpOption<XmlElement>>(Datasource.LensGetterSelector.Instance, Datasource.OptionalRepositoryLocationLens, a); } 
        internal static readonly Datasource.OptionalRepositoryLocationGetter Instance = new Datasource.OptionalRepositoryLocationGetter();
      }      [Serializable]
      internal sealed class OptionalLensGetterSelector : FSharpFunc<Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>>, FSharpFunc<XmlElement, FSharpOption<XmlElement>>> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal OptionalLensGetterSelector() { }
        /// <summary>
        /// Behaves exactly like LensGetterSelector; RepositoryLocationComposer uses this instance.
        /// </summary>
        public override FSharpFunc<XmlElement, FSharpOption<XmlElement>> Invoke(Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>> tupledArg) { return tupledArg.Item1; } 
        internal static readonly Datasource.OptionalLensGetterSelector Instance = new Datasource.OptionalLensGetterSelector();
      }      [Serializable]
      internal sealed class RepositoryLocationComposer : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RepositoryLocationComposer() { }
        /// <summary>
        /// Set-if-present. When the getter of OptionalRepositoryLocationLens finds something on a,
        /// the result is SetRepositoryLocationOption(Some value, a), a copy with the existing
        /// element replaced. When it finds nothing, a is returned unchanged, so this path never
        /// adds a repository location. The presence test uses the pair's getter, while the
        /// replacement locates its target with abu.
        /// </summary>
        public override XmlElement Invoke(XmlElement value, XmlElement a) { return FSharpFunc<Tuple<FSharpFunc<XmlElement, FSharpOption<XmlElement>>, FSharpFunc<FSharpOption<XmlElement>, FSharpFunc<XmlElement, XmlElement>>>, XmlElement>.InvokeFast<FSharpOption<XmlElement>>(Datasource.OptionalLensGetterSelector.Instance, Datasource.OptionalRepositoryLocationLens, a) != null ? Datasource.SetRepositoryLocationOption(FSharpOption<XmlElement>.Some(value), a) : a; } 
        internal static readonly Datasource.RepositoryLocationComposer Instance = new Datasource.RepositoryLocationComposer();
      }      [Serializable]
      internal sealed class ConnectionChildGetter : FSharpFunc<XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ConnectionChildGetter() { }
        /// <summary>
        /// Same lookup as NamedConnection.ConnectionChildGetter, applied to the element passed as
        /// wb; the two are separate types despite sharing a name.
        /// </summary>
        public override XmlElement Invoke(XmlElement wb) { return (XmlElement)XmlRuntime.GetChild(wb, "connection"); } 
        internal static readonly Datasource.ConnectionChildGetter Instance = new Datasource.ConnectionChildGetter();
      }      [Serializable]
      internal sealed class ConnectionChildSetter : OptimizedClosures.FSharpFunc<XmlElement, XmlElement, XmlElement> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ConnectionChildSetter() { }
        /// <summary>
        /// Replaces the connection child within a deep copy, leaving currentObject and any other
        /// references to it unchanged.
        /// </summary>
        public override XmlElement Invoke(XmlElement newValue, XmlElement currentObject) {
          XmlElement x;
          XElement clone = new XElement(currentObject.XElement);
          x = (XmlElement)XmlElement.Create(clone);
          ((XmlElement)XmlRuntime.GetChild(x, "connection")).XElement.ReplaceWith(newValue.XElement);
          return x;
        } 
        internal static readonly Datasource.ConnectionChildSetter Instance = new Datasource.ConnectionChildSetter();
      }    }  }}
