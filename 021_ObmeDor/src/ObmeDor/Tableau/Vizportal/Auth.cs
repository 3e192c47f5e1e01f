/*
 * Logs in to a Vizportal web API in two chained HTTP POSTs. generatePublicKey sends a fixed
 * request to the generatePublicKey endpoint and parses the response body into a JSON document.
 * login binds that document to a step that reads result.key.n, result.key.e and result.keyId,
 * encrypts the password with encryptPassword, and posts a LoginModel wrapped in a "login"
 * RequestModel. That POST shares the caller's CookieContainer, so cookies the server sets end up
 * there, and its body goes to LoginResponseHandler. Each step is a small function object whose
 * Invoke either builds the next async or binds one async's result into the next, and nothing is
 * sent until the returned async is started.
 */
namespace ObmeDor.Tableau.Vizportal {
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Control;
  using Microsoft.FSharp.Core;
  using Newtonsoft.Json;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class Auth {
    /// <summary>
    /// Wrapping the request in Delay means no HTTP call happens here;
    /// GeneratePublicKeyRequest.Invoke runs each time the returned async is started, so every run
    /// sends a fresh generatePublicKey POST.
    /// </summary>
    public static FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument> generatePublicKey(IConnectionInfo connectionInfo) {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharp.Data.Runtime.BaseTypes.IJsonDocument>(new Auth.GeneratePublicKeyRequest(connectionInfo));
    }
    
    /// <summary>
    /// The key request must finish before the login POST, because the encryption needs the modulus,
    /// exponent and keyId it returns. Each run of the returned async repeats both requests, and it
    /// completes with unit.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static FSharpAsync<Unit> login(System.Net.CookieContainer cookieContainer, IConnectionInfo connectionInfo) {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Auth.LoginFlow(cookieContainer, connectionInfo));
    }

    /// <summary>
    /// Request payload for the login call. CLIMutable supplies the parameterless constructor and
    /// setters. Newtonsoft uses the property names as written, so the JSON keys are username,
    /// encryptedPassword and keyId.
    /// </summary>
    [Serializable]
    [CLIMutable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LoginModel : IEquatable<LoginModel>, IStructuralEquatable, IComparable<LoginModel>, IComparable, IStructuralComparable {
      /// <summary>
      /// Keeps the fields and properties from being trimmed away, because the JSON serializer
      /// reaches them only through reflection.
      /// </summary>
      [DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties, typeof(Auth.LoginModel))]
      public LoginModel(string username, string encryptedPassword, string keyId) {
        this.username = username;
        this.encryptedPassword = encryptedPassword;
        this.keyId = keyId;
      }
      
      /// <summary>
      /// Leaves all three backing fields null until the setters are called.
      /// </summary>
      public LoginModel() {
      }
      
      /// <summary>
      /// The field indexes 0, 1 and 2 follow the order that CompareTo and Equals check the fields
      /// in.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public string username {
        [DebuggerNonUserCode]
        get {
          return this.usernameBacking;
        }
        
        [DebuggerNonUserCode]
        set {
          this.usernameBacking = value;
        }
      }
      
      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string encryptedPassword {
        [DebuggerNonUserCode]
        get {
          return this.encryptedPasswordBacking;
        }
        
        [DebuggerNonUserCode]
        set {
          this.encryptedPasswordBacking = value;
        }
      }
      
      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public string keyId {
        [DebuggerNonUserCode]
        get {
          return this.keyIdBacking;
        }
        
        [DebuggerNonUserCode]
        set {
          this.keyIdBacking = value;
        }
      }
      
      /// <summary>
      /// Formats with the %+A structured layout, which lists every field by name.
      /// </summary>
      public override string ToString() {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Auth.LoginModel, string>>(new PrintfFormat<FSharpFunc<Auth.LoginModel, string>, Unit, string, string, Auth.LoginModel>("%+A")).Invoke(this);
      }
      
      /// <summary>
      /// A non-LoginModel argument makes the cast throw InvalidCastException. A null argument casts
      /// and reaches the typed overload.
      /// </summary>
      public int CompareTo(object obj) {
        return this.CompareTo((LoginModel) obj);
      }
      
      /// <summary>
      /// Orders by username, then encryptedPassword, then keyId, each with CompareOrdinal
      /// (character codes, no culture rules), and the first nonzero result decides. For example,
      /// usernames "alice" and "bob" give a negative result at once, without looking at the other
      /// fields. CompareOrdinal puts a null string before any non-null one.
      /// </summary>
      public int CompareTo(LoginModel obj) {
        if (this != null) {
          if (obj != null) {
            int usernameOrder = string.CompareOrdinal(this.usernameBacking, obj.usernameBacking);
            if (usernameOrder < 0) {
              return usernameOrder;
            }
            else if (usernameOrder > 0) {
              return usernameOrder;
            }
            else {
              int encryptedPasswordOrder = string.CompareOrdinal(this.encryptedPasswordBacking, obj.encryptedPasswordBacking);
              if (encryptedPasswordOrder < 0) {
                return encryptedPasswordOrder;
              }
              else if (encryptedPasswordOrder > 0) {
                return encryptedPasswordOrder;
              }
              else {
                return string.CompareOrdinal(this.keyIdBacking, obj.keyIdBacking);
              }
            }
          }
          else {
            // A non-null record compared with null is greater, so nulls sort first.
            return 1;
          }
        }
        else if (obj != null) {
          return -1;
        }
        else {
          return 0;
        }
      }
      
      /// <summary>
      /// Uses the same ordinal field order as the typed overload. The comp argument is not
      /// consulted.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) {
        Auth.LoginModel that = (Auth.LoginModel) obj;
        if (this != null) {
          if (that != null) {
            int usernameOrder = string.CompareOrdinal(this.usernameBacking, that.usernameBacking);
            if (usernameOrder < 0) {
              return usernameOrder;
            }
            else if (usernameOrder > 0) {
              return usernameOrder;
            }
            else {
              int encryptedPasswordOrder = string.CompareOrdinal(this.encryptedPasswordBacking, that.encryptedPasswordBacking);
              if (encryptedPasswordOrder < 0) {
                return encryptedPasswordOrder;
              }
              else if (encryptedPasswordOrder > 0) {
                return encryptedPasswordOrder;
              }
              else {
                return string.CompareOrdinal(this.keyIdBacking, that.keyIdBacking);
              }
            }
          }
          else {
            return 1;
          }
        }
        else if (that != null) {
          return -1;
        }
        else {
          return 0;
        }
      }
      
      /// <summary>
      /// Routes through the IEqualityComparer overload, which hashes the same three fields that
      /// Equals checks, so equal records get equal hashes.
      /// </summary>
      public sealed override int GetHashCode() {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }
      
      /// <summary>
      /// Folds the fields in reverse declaration order: keyId, then encryptedPassword, then
      /// username. Each step adds a fixed seed, the field's string hash (0 for null) and the
      /// running hash shifted left 6 plus shifted right 2. Additions wrap on overflow in the
      /// default unchecked context. Because string hashes can differ between processes, these
      /// values should not be stored.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) {
        if (this != null) {
          int hash = 0;
          int keyIdSeed = -1640531527;
          string keyIdValue = this.keyIdBacking;
          int keyIdHash;
          if (keyIdValue == null) {
            keyIdHash = 
              0;
          }
          else {
            keyIdHash = 
              keyIdValue.GetHashCode();
          }
          // The running hash starts at 0, so both shift terms vanish here and the result is just
          // the seed plus keyIdHash.
          hash = keyIdSeed + (keyIdHash + ((hash << 6) + (hash >> 2)));
          int encryptedPasswordSeed = -1640531527;
          string encryptedPasswordValue = this.encryptedPasswordBacking;
          int encryptedPasswordHash;
          if (encryptedPasswordValue == null) {
            encryptedPasswordHash = 
              0;
          }
          else {
            encryptedPasswordHash = 
              encryptedPasswordValue.GetHashCode();
          }
          hash = encryptedPasswordSeed + (encryptedPasswordHash + ((hash << 6) + (hash >> 2)));
          int usernameSeed = -1640531527;
          string usernameValue = this.usernameBacking;
          int usernameHash;
          if (usernameValue == null) {
            usernameHash = 
              0;
          }
          else {
            usernameHash = 
              usernameValue.GetHashCode();
          }
          // Username is folded last, so its hash is added once without being shifted by any later
          // step.
          hash = usernameSeed + (usernameHash + ((hash << 6) + (hash >> 2)));
          return hash;
        }
        else {
          return 0;
        }
      }
      
      /// <summary>
      /// Anything that is not a LoginModel, including null, is unequal. Otherwise the typed
      /// overload decides.
      /// </summary>
      public sealed override bool Equals(object obj) {
        Auth.LoginModel loginModel = obj as Auth.LoginModel;
        if (loginModel != null) {
          Auth.LoginModel that = loginModel;
          return this.Equals(that);
        }
        return false;
      }
      
      /// <summary>
      /// The comparer is passed on but the typed overload ignores it, so the fields are always
      /// checked with string equality.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        Auth.LoginModel loginModel = obj as Auth.LoginModel;
        if (loginModel != null) {
          Auth.LoginModel that = loginModel;
          return this.Equals(that, comp);
        }
        return false;
      }
      
      /// <summary>
      /// Static string.Equals is ordinal and case-sensitive, treats two nulls as equal and null
      /// versus non-null as unequal. It stops at the first field that differs.
      /// </summary>
      public bool Equals(LoginModel obj) {
        if (this != null) {
          if (obj != null) {
            if (string.Equals(this.usernameBacking, obj.usernameBacking)) {
              if (string.Equals(this.encryptedPasswordBacking, obj.encryptedPasswordBacking)) {
                return string.Equals(this.keyIdBacking, obj.keyIdBacking);
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }
      
      public bool Equals(LoginModel obj, IEqualityComparer comp) {
        if (this != null) {
          if (obj != null) {
            if (string.Equals(this.usernameBacking, obj.usernameBacking)) {
              if (string.Equals(this.encryptedPasswordBacking, obj.encryptedPasswordBacking)) {
                return string.Equals(this.keyIdBacking, obj.keyIdBacking);
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }
      
      /// <summary>
      /// The backing fields are internal, so comparison and hashing read them directly instead of
      /// going through the property getters.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal string usernameBacking;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal string encryptedPasswordBacking;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal string keyIdBacking;
    }
    
    /// <summary>
    /// An async step that completes at once by handing the stored document to the activation's
    /// success continuation.
    /// </summary>
    [Serializable]
    internal sealed class ReturnJsonDocument : FSharpFunc<AsyncActivation<FSharp.Data.Runtime.BaseTypes.IJsonDocument>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal ReturnJsonDocument(FSharp.Data.Runtime.BaseTypes.IJsonDocument value) {
        this.value = value;
      }
      
      public override AsyncReturn Invoke(AsyncActivation<FSharp.Data.Runtime.BaseTypes.IJsonDocument> ctxt) {
        return ctxt.OnSuccess(this.value);
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharp.Data.Runtime.BaseTypes.IJsonDocument value;
    }
    
    /// <summary>
    /// Continuation for the key response. It turns the body string into a JSON document, and
    /// malformed JSON makes JsonDocument.Create throw inside Invoke.
    /// </summary>
    [Serializable]
    internal sealed class ParsePublicKey : FSharpFunc<string, FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>> {
      [DebuggerNonUserCode]
      internal ParsePublicKey() {
      }
      
      public override FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument> Invoke(string publicKey) {
        FSharp.Data.Runtime.BaseTypes.IJsonDocument v = FSharp.Data.Runtime.BaseTypes.JsonDocument.Create(new System.IO.StringReader(publicKey));
        return AsyncPrimitives.MakeAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>(new Auth.ReturnJsonDocument(v));
      }
      
      /// <summary>
      /// The parser holds no state, so one shared instance serves every request.
      /// </summary>
      internal static readonly Auth.ParsePublicKey Instance = new Auth.ParsePublicKey();
    }
    
    /// <summary>
    /// Runs the HTTP string computation and passes the body it yields to the binder, producing the
    /// parsed document as this step's result.
    /// </summary>
    [Serializable]
    internal sealed class BindPublicKey : FSharpFunc<AsyncActivation<FSharp.Data.Runtime.BaseTypes.IJsonDocument>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal BindPublicKey(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override AsyncReturn Invoke(AsyncActivation<FSharp.Data.Runtime.BaseTypes.IJsonDocument> ctxt) {
        return AsyncPrimitives.Bind<FSharp.Data.Runtime.BaseTypes.IJsonDocument, string>(ctxt, this.computation, this.binder);
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<string> computation;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>> binder;
    }
    
    [Serializable]
    internal sealed class GeneratePublicKeyRequest : FSharpFunc<Unit, FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>> {
      [DebuggerNonUserCode]
      internal GeneratePublicKeyRequest(IConnectionInfo connectionInfo) {
        this.connectionInfo = connectionInfo;
      }
      
      public override FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument> Invoke(Unit unitVar) {
        FSharpAsync<string> computation = FSharp.Data.Http.AsyncRequestString(PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s/vizportal/api/web/v1/generatePublicKey")).Invoke(connectionInfo.Server), null, FSharpOption<IEnumerable<Tuple<string, string>>>.Some(FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Accept", "application/json"), FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Content-Type", "application/json"), FSharpList<Tuple<string, string>>.Empty))), FSharpOption<string>.Some("POST"), FSharpOption<FSharp.Data.HttpRequestBody>.Some(FSharp.Data.HttpRequestBody.NewTextRequest("{\"method\":\"generatePublicKey\",\"params\":{ }}")), null, null, null, null, null, null, null);
        // Binding the request to the parser makes the public result a parsed document rather than
        // raw text.
        FSharpFunc<string, FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>> binder = Auth.ParsePublicKey.Instance;
        return AsyncPrimitives.MakeAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument>(new Auth.BindPublicKey(computation, binder));
      }
      
      public IConnectionInfo connectionInfo;
    }
    
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal static class IdentityJsonDocument {
      internal static FSharp.Data.Runtime.BaseTypes.IJsonDocument Invoke(FSharp.Data.Runtime.BaseTypes.IJsonDocument t) {
        return t;
      }
    }
    
    /// <summary>
    /// Completes immediately with unit, which is carried as null.
    /// </summary>
    [Serializable]
    internal sealed class CompletedUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal CompletedUnit() {
      }
      
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return ctxt.OnSuccess(null);
      }
      
      internal static readonly Auth.CompletedUnit Instance = new Auth.CompletedUnit();
    }
    
    /// <summary>
    /// Produces an async that does nothing but complete. EnsureXsrfToken runs it after its token
    /// check.
    /// </summary>
    [Serializable]
    internal sealed class DelayedUnit : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal DelayedUnit() {
      }
      
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        return AsyncPrimitives.MakeAsync<Unit>(Auth.CompletedUnit.Instance);
      }
      
      internal static readonly Auth.DelayedUnit Instance = new Auth.DelayedUnit();
    }
    
    /// <summary>
    /// Ignores the unit it receives and returns the stored computation, so it can serve as a Bind
    /// continuation that simply runs that computation next.
    /// </summary>
    [Serializable]
    internal sealed class ReturnAsyncUnit : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal ReturnAsyncUnit(FSharpAsync<Unit> computation2) {
        this.computation2 = computation2;
      }
      
      public override FSharpAsync<Unit> Invoke(Unit unitVar0) {
        return this.computation2;
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation2;
    }
    
    /// <summary>
    /// Runs computation1 and then feeds its unit result to part2, sequencing two unit-valued steps.
    /// </summary>
    [Serializable]
    internal sealed class SequenceUnitAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal SequenceUnitAsync(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2) {
        this.computation1 = computation1;
        this.part2 = part2;
      }
      
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
    }
    
    /// <summary>
    /// Checks that the cookie container holds an XSRF token for the connection before going on. The
    /// check runs inside Invoke, so an empty token list throws
    /// TableauUnableToFindCsrfTokenException as soon as the async is started, before any async step
    /// runs. If a token is found, it runs the no-op Zero step followed by the DelayedUnit step and
    /// completes with unit.
    /// </summary>
    [Serializable]
    internal sealed class EnsureXsrfToken : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal EnsureXsrfToken(System.Net.CookieContainer cookieContainer, IConnectionInfo connectionInfo) {
        this.cookieContainer = cookieContainer;
        this.connectionInfo = connectionInfo;
      }
      
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        FSharpAsync<Unit> first;
        FSharpList<Tuple<string, string>> xsrfHeaders = Common.tryGetXsrfToken(this.cookieContainer, this.connectionInfo);
        FSharpList<Tuple<string, string>> noHeaders = FSharpList<Tuple<string, string>>.Empty;
        FSharpAsync<Unit> test;
        // The empty-list comparison is structural, so any non-empty header list from
        // tryGetXsrfToken lets the check pass.
        if (xsrfHeaders.Equals(noHeaders, LanguagePrimitives.GenericEqualityComparer)) {
          throw new TableauUnableToFindCsrfTokenException();
        }
        else {
          test = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
        first = test;
        FSharpAsync<Unit> second = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(Auth.DelayedUnit.Instance);
        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new Auth.ReturnAsyncUnit(second);
        return AsyncPrimitives.MakeAsync<Unit>(new Auth.SequenceUnitAsync(first, continuation));
      }
      
      public System.Net.CookieContainer cookieContainer;
      
      public IConnectionInfo connectionInfo;
    }
    
    /// <summary>
    /// Same shape as ReturnAsyncUnit: it drops the unit input and returns the stored computation as
    /// the next step.
    /// </summary>
    [Serializable]
    internal sealed class ReturnAsyncUnitFromBind : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal ReturnAsyncUnitFromBind(FSharpAsync<Unit> computation2) {
        this.computation2 = computation2;
      }
      
      public override FSharpAsync<Unit> Invoke(Unit unitVar0) {
        return this.computation2;
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation2;
    }
    
    /// <summary>
    /// Same sequencing as SequenceUnitAsync: computation1 runs first, then part2 receives its unit
    /// result.
    /// </summary>
    [Serializable]
    internal sealed class SequenceUnitAsyncSecond : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal SequenceUnitAsyncSecond(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2) {
        this.computation1 = computation1;
        this.part2 = part2;
      }
      
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
    }
    
    [Serializable]
    internal sealed partial class LoginResponseHandler : FSharpFunc<string, FSharpAsync<Unit>> {
      /// <summary>
      /// Continuation for the login response body. It holds the same cookie container and
      /// connection info that the login POST used, so it can read the cookies that request stored.
      /// </summary>
      [DebuggerNonUserCode]
      internal LoginResponseHandler(System.Net.CookieContainer cookieContainer, IConnectionInfo connectionInfo) {
        this.cookieContainer = cookieContainer;
        this.connectionInfo = connectionInfo;
      }
      
      public System.Net.CookieContainer cookieContainer;
      
      public IConnectionInfo connectionInfo;
    }
    
    /// <summary>
    /// Runs the login POST and passes the response body string to the handler. The whole step
    /// completes when the handler's async completes.
    /// </summary>
    [Serializable]
    internal sealed class BindLoginResponse : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal BindLoginResponse(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, string>(ctxt, this.computation, this.binder);
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<string> computation;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpAsync<Unit>> binder;
    }
    
    /// <summary>
    /// Receives the parsed generatePublicKey response and turns it into the login request.
    /// </summary>
    [Serializable]
    internal sealed class LoginAfterKeyMetadata : FSharpFunc<FSharp.Data.Runtime.BaseTypes.IJsonDocument, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal LoginAfterKeyMetadata(System.Net.CookieContainer cookieContainer, IConnectionInfo connectionInfo) {
        this.cookieContainer = cookieContainer;
        this.connectionInfo = connectionInfo;
      }
      
      public override FSharpAsync<Unit> Invoke(FSharp.Data.Runtime.BaseTypes.IJsonDocument keyMetadata) {
        // Reads result.key.n as a string. GetNonOptionalValue fails when the value is absent or
        // not a string, and it uses the recorded path to say which property was wrong.
        FSharp.Data.Runtime.JsonValueOptionAndPath modulusProperty = FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpackedWithPath(FSharp.Data.Runtime.JsonRuntime.GetPropertyPacked(FSharp.Data.Runtime.JsonRuntime.GetPropertyPacked(keyMetadata, "result"), "key"), "n");
        string modulus = FSharp.Data.Runtime.JsonRuntime.GetNonOptionalValue<string>(modulusProperty.Path, FSharp.Data.Runtime.JsonRuntime.ConvertString("", modulusProperty.JsonOpt), modulusProperty.JsonOpt);
        // Reads result.key.e the same way. The modulus and the exponent are both kept as strings
        // and handed to encryptPassword unchanged.
        FSharp.Data.Runtime.JsonValueOptionAndPath exponentProperty = FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpackedWithPath(FSharp.Data.Runtime.JsonRuntime.GetPropertyPacked(FSharp.Data.Runtime.JsonRuntime.GetPropertyPacked(keyMetadata, "result"), "key"), "e");
        string exponent = FSharp.Data.Runtime.JsonRuntime.GetNonOptionalValue<string>(exponentProperty.Path, FSharp.Data.Runtime.JsonRuntime.ConvertString("", exponentProperty.JsonOpt), exponentProperty.JsonOpt);
        // keyId sits directly under result, not under result.key.
        FSharp.Data.Runtime.JsonValueOptionAndPath keyIdProperty = FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpackedWithPath(FSharp.Data.Runtime.JsonRuntime.GetPropertyPacked(keyMetadata, "result"), "keyId");
        string keyId = FSharp.Data.Runtime.JsonRuntime.GetNonOptionalValue<string>(keyIdProperty.Path, FSharp.Data.Runtime.JsonRuntime.ConvertString("", keyIdProperty.JsonOpt), keyIdProperty.JsonOpt);
        // The plain password goes only into encryptPassword. Only the resulting ciphertext and the
        // keyId from the same response are placed in the request.
        string encryptedPassword = Auth.encryptPassword(modulus, exponent, this.connectionInfo.Password);
        // The request names the method "login" and carries the LoginModel as its params.
        // JsonConvert serializes it with default settings, so property names are kept as declared.
        RequestModel<Auth.LoginModel> request = new RequestModel<Auth.LoginModel>("login", new Auth.LoginModel(this.connectionInfo.Username, encryptedPassword, keyId));
        // Unlike the key request, this call passes the caller's cookie container, so cookies the
        // server sets are stored in it for later requests. The silentHttpErrors slot is set to
        // true, so a non-success status does not throw and its body still reaches
        // LoginResponseHandler.
        FSharpAsync<string> computation = FSharp.Data.Http.AsyncRequestString(PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s/vizportal/api/web/v1/login")).Invoke(this.connectionInfo.Server), null, FSharpOption<IEnumerable<Tuple<string, string>>>.Some(FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Accept", "application/json"), FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Content-Type", "application/json"), FSharpList<Tuple<string, string>>.Empty))), FSharpOption<string>.Some("POST"), FSharpOption<FSharp.Data.HttpRequestBody>.Some(FSharp.Data.HttpRequestBody.NewTextRequest(JsonConvert.SerializeObject((object) request))), null, FSharpOption<System.Net.CookieContainer>.Some(this.cookieContainer), FSharpOption<bool>.Some(true), null, null, null, null);
        // The handler gets the same container and connection info, so it sees the cookies this
        // request stored.
        FSharpFunc<string, FSharpAsync<Unit>> binder = new Auth.LoginResponseHandler(this.cookieContainer, this.connectionInfo);
        return AsyncPrimitives.MakeAsync<Unit>(new Auth.BindLoginResponse(computation, binder));
      }
      
      public System.Net.CookieContainer cookieContainer;
      
      public IConnectionInfo connectionInfo;
    }
    
    /// <summary>
    /// Runs the key computation and passes the parsed document to the binder, which starts the
    /// login POST.
    /// </summary>
    [Serializable]
    internal sealed class BindKeyMetadata : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal BindKeyMetadata(FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument> computation, FSharpFunc<FSharp.Data.Runtime.BaseTypes.IJsonDocument, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, FSharp.Data.Runtime.BaseTypes.IJsonDocument>(ctxt, this.computation, this.binder);
      }
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument> computation;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharp.Data.Runtime.BaseTypes.IJsonDocument, FSharpAsync<Unit>> binder;
    }
    
    /// <summary>
    /// The body of login's Delay. A new instance holds the caller's cookie container and connection
    /// info for the steps it creates.
    /// </summary>
    [Serializable]
    internal sealed class LoginFlow : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal LoginFlow(System.Net.CookieContainer cookieContainer, IConnectionInfo connectionInfo) {
        this.cookieContainer = cookieContainer;
        this.connectionInfo = connectionInfo;
      }
      
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // generatePublicKey only returns a delayed async, so no request goes out until the Bind
        // below starts it.
        FSharpAsync<FSharp.Data.Runtime.BaseTypes.IJsonDocument> keyRequest = Auth.generatePublicKey(this.connectionInfo);
        FSharpFunc<FSharp.Data.Runtime.BaseTypes.IJsonDocument, FSharpAsync<Unit>> binder = new Auth.LoginAfterKeyMetadata(this.cookieContainer, this.connectionInfo);
        // Binding here fixes the order: the login step receives the key document only after the
        // key request completes.
        return AsyncPrimitives.MakeAsync<Unit>(new Auth.BindKeyMetadata(keyRequest, binder));
      }
      
      public System.Net.CookieContainer cookieContainer;
      
      public IConnectionInfo connectionInfo;
    }
  }
}
