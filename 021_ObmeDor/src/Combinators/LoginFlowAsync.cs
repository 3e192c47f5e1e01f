/*
 * Builds a deferred unit-returning async workflow that first runs Auth.login and then
 * Site.switchSite, passing both the cookie container and connection info of the same
 * VizportalCommandExecutor. LoginThenSwitchSite.Invoke starts the chain by binding the login
 * computation to a SwitchSiteStep. That step binds the site switch to ReturnUnitAsync, whose
 * CompleteAsyncStep reports unit success to the caller's continuation. Each link is joined with
 * AsyncPrimitives.Bind, so a step's continuation runs only after the earlier computation succeeds.
 * An exception or cancellation goes down the async error path instead.
 */
namespace Combinators {
  internal static class LoginFlowAsync {
    /// <summary>
    /// Final step of the chain. It takes no input beyond the activation and completes it
    /// immediately with unit.
    /// </summary>
    [System.Serializable()]
    internal sealed class CompleteAsyncStep : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {

      [System.Diagnostics.DebuggerNonUserCode()]
      internal CompleteAsyncStep() {
      }


      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        // Unit is represented as null, so this signals success with no value to whatever
        // continuation the activation carries.
        return ctxt.OnSuccess((Microsoft.FSharp.Core.Unit)null);
      }
      /// <summary>
      /// The class holds no fields, so a single shared instance serves every workflow.
      /// </summary>
      internal static readonly LoginFlowAsync.CompleteAsyncStep Instance = new LoginFlowAsync.CompleteAsyncStep();
    }

    /// <summary>
    /// Continuation used after switchSite. It ignores the unit result and yields an async that
    /// finishes at once, ending the workflow.
    /// </summary>
    [System.Serializable()]
    internal sealed class ReturnUnitAsync : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ReturnUnitAsync() {
      }


      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit _arg2) {
        // Wraps the shared completion step rather than allocating a new one on each call.
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>((Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>)LoginFlowAsync.CompleteAsyncStep.Instance);
      }
      /// <summary>
      /// Stateless like CompleteAsyncStep, so one instance is reused.
      /// </summary>
      internal static readonly LoginFlowAsync.ReturnUnitAsync Instance = new LoginFlowAsync.ReturnUnitAsync();
    }

    /// <summary>
    /// Joins the site-switch computation to its continuation. Both are captured at construction and
    /// used when the async is started.
    /// </summary>
    [System.Serializable()]
    internal sealed class BindUnitAsync : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal BindUnitAsync(
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation,
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        {
          this.computation = computation;
          this.binder = binder;
        }
      }


      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        // Runs computation under ctxt and then feeds its unit result to binder. If computation
        // fails, binder is not invoked and the failure reaches ctxt.
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
      }
    }

    [System.Serializable()]
    internal sealed class SwitchSiteStep : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      /// <summary>
      /// The executor whose cookie container and connection info are handed to the site switch.
      /// </summary>
      public ObmeDor.Tableau.Vizportal.VizportalCommandExecutor @this;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SwitchSiteStep(ObmeDor.Tableau.Vizportal.VizportalCommandExecutor @this) {
        this.@this = @this;
      }

      /// <summary>
      /// Called with the unit result of the login, so it runs only once login has completed
      /// successfully.
      /// </summary>
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit _arg1) {
        // Reads the fields at invocation time, so any change to the executor's connection info
        // before login finishes is what switchSite sees.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> clo1 = ObmeDor.Tableau.Vizportal.Site.switchSite(this.@this.cookieContainer, this.@this.connectionInfo);
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> clo2 = LoginFlowAsync.ReturnUnitAsync.Instance;
        // Returns a new async for each invocation, so repeated runs do not share binding state.
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>((Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>)(new LoginFlowAsync.BindUnitAsync(clo1, clo2)));
      }
    }

    /// <summary>
    /// Same shape as BindUnitAsync, but here computation is the login and binder is a
    /// SwitchSiteStep.
    /// </summary>
    [System.Serializable()]
    internal sealed class BindLoginAsync : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal BindLoginAsync(
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation,
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        {
          this.computation = computation;
          this.binder = binder;
        }
      }


      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        // If login raises or is cancelled, the site switch is never started.
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
      }
    }

    [System.Serializable()]
    internal sealed class LoginThenSwitchSite : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      /// <summary>
      /// Shared with the SwitchSiteStep created below, so both stages use one executor instance.
      /// </summary>
      public ObmeDor.Tableau.Vizportal.VizportalCommandExecutor @this;

      /// <summary>
      /// Entry point of the chain. The returned async does not run until it is started or awaited.
      /// </summary>
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        // Uses the same cookie container object that the later switchSite call receives.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> clo1 = ObmeDor.Tableau.Vizportal.Auth.login(this.@this.cookieContainer, this.@this.connectionInfo);
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> clo2 = new LoginFlowAsync.SwitchSiteStep(this.@this);
        // Composes login then switch site into one async whose result is unit.
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>((Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>)(new LoginFlowAsync.BindLoginAsync(clo1, clo2)));
      }
    }
  }
}
