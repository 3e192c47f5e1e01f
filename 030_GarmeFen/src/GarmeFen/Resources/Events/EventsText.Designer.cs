namespace GarmeFen.Resources.Events {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   (written for the names 030 and 028 read: the event captions, errors and messages, and the captions of
    ///   the enums that name it in [LocalizableEnum])
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EventsText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal EventsText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Resources.Events.EventsText", typeof(EventsText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string ConditionType_FallsBelow {
            get { return ResourceManager.GetString("ConditionType_FallsBelow", resourceCulture); }
        }

        public static string ConditionType_IsAbove {
            get { return ResourceManager.GetString("ConditionType_IsAbove", resourceCulture); }
        }

        public static string ConditionType_IsBelow {
            get { return ResourceManager.GetString("ConditionType_IsBelow", resourceCulture); }
        }

        public static string ConditionType_RisesAbove {
            get { return ResourceManager.GetString("ConditionType_RisesAbove", resourceCulture); }
        }

        public static string Error_Evaluation {
            get { return ResourceManager.GetString("Error_Evaluation", resourceCulture); }
        }

        public static string Error_NoKpi {
            get { return ResourceManager.GetString("Error_NoKpi", resourceCulture); }
        }

        public static string Error_NoNeedle {
            get { return ResourceManager.GetString("Error_NoNeedle", resourceCulture); }
        }

        public static string Error_NoTrigger {
            get { return ResourceManager.GetString("Error_NoTrigger", resourceCulture); }
        }

        public static string Error_PinNaN {
            get { return ResourceManager.GetString("Error_PinNaN", resourceCulture); }
        }

        public static string Error_PinNotFound {
            get { return ResourceManager.GetString("Error_PinNotFound", resourceCulture); }
        }

        public static string Error_TriggerNaN {
            get { return ResourceManager.GetString("Error_TriggerNaN", resourceCulture); }
        }

        public static string FailedCondition {
            get { return ResourceManager.GetString("FailedCondition", resourceCulture); }
        }

        public static string Label_NeedleMissing {
            get { return ResourceManager.GetString("Label_NeedleMissing", resourceCulture); }
        }

        public static string Label_TriggerPointMissing {
            get { return ResourceManager.GetString("Label_TriggerPointMissing", resourceCulture); }
        }

        public static string Message_CannotAddEvents {
            get { return ResourceManager.GetString("Message_CannotAddEvents", resourceCulture); }
        }

        public static string Message_CannotAddSelf {
            get { return ResourceManager.GetString("Message_CannotAddSelf", resourceCulture); }
        }

        public static string Message_EvaluationResult {
            get { return ResourceManager.GetString("Message_EvaluationResult", resourceCulture); }
        }

        public static string Message_InvalidEndDate {
            get { return ResourceManager.GetString("Message_InvalidEndDate", resourceCulture); }
        }

        public static string Message_InvalidKpi {
            get { return ResourceManager.GetString("Message_InvalidKpi", resourceCulture); }
        }

        public static string Message_InvalidKpiDataSource {
            get { return ResourceManager.GetString("Message_InvalidKpiDataSource", resourceCulture); }
        }

        public static string Message_InvalidWeekdays {
            get { return ResourceManager.GetString("Message_InvalidWeekdays", resourceCulture); }
        }

        public static string Message_NoData {
            get { return ResourceManager.GetString("Message_NoData", resourceCulture); }
        }

        public static string Title_CannotAddEvent {
            get { return ResourceManager.GetString("Title_CannotAddEvent", resourceCulture); }
        }

        public static string Title_InvalidKpi {
            get { return ResourceManager.GetString("Title_InvalidKpi", resourceCulture); }
        }
    }
}
