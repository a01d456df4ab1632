namespace ZalroTro.Mobile.Shared.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BenefitsStrings_es {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BenefitsStrings_es() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalroTro.Mobile.Shared.Resources.BenefitsStrings.es", typeof(BenefitsStrings_es).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Benefits {
            get {
                return ResourceManager.GetString("Benefits", resourceCulture);
            }
        }
        
        public static string Benefits_AreYouSure {
            get {
                return ResourceManager.GetString("Benefits_AreYouSure", resourceCulture);
            }
        }
        
        public static string Benefits_ChildrenCoverage {
            get {
                return ResourceManager.GetString("Benefits_ChildrenCoverage", resourceCulture);
            }
        }
        
        public static string Benefits_CloseShift {
            get {
                return ResourceManager.GetString("Benefits_CloseShift", resourceCulture);
            }
        }
        
        public static string Benefits_CompanyContributions {
            get {
                return ResourceManager.GetString("Benefits_CompanyContributions", resourceCulture);
            }
        }
        
        public static string Benefits_Covered {
            get {
                return ResourceManager.GetString("Benefits_Covered", resourceCulture);
            }
        }
        
        public static string Benefits_CurrentPlans {
            get {
                return ResourceManager.GetString("Benefits_CurrentPlans", resourceCulture);
            }
        }
        
        public static string Benefits_DependentDeleted {
            get {
                return ResourceManager.GetString("Benefits_DependentDeleted", resourceCulture);
            }
        }
        
        public static string Benefits_Details {
            get {
                return ResourceManager.GetString("Benefits_Details", resourceCulture);
            }
        }
        
        public static string Benefits_Effective {
            get {
                return ResourceManager.GetString("Benefits_Effective", resourceCulture);
            }
        }
        
        public static string Benefits_Employee {
            get {
                return ResourceManager.GetString("Benefits_Employee", resourceCulture);
            }
        }
        
        public static string Benefits_EmployeeContributions {
            get {
                return ResourceManager.GetString("Benefits_EmployeeContributions", resourceCulture);
            }
        }
        
        public static string Benefits_EmployeeOnly {
            get {
                return ResourceManager.GetString("Benefits_EmployeeOnly", resourceCulture);
            }
        }
        
        public static string Benefits_EmployeePays {
            get {
                return ResourceManager.GetString("Benefits_EmployeePays", resourceCulture);
            }
        }
        
        public static string Benefits_EmployeeSpouse {
            get {
                return ResourceManager.GetString("Benefits_EmployeeSpouse", resourceCulture);
            }
        }
        
        public static string Benefits_EmployeeWithChildren {
            get {
                return ResourceManager.GetString("Benefits_EmployeeWithChildren", resourceCulture);
            }
        }
        
        public static string Benefits_EmployerCost {
            get {
                return ResourceManager.GetString("Benefits_EmployerCost", resourceCulture);
            }
        }
        
        public static string Benefits_ErrorMessage {
            get {
                return ResourceManager.GetString("Benefits_ErrorMessage", resourceCulture);
            }
        }
        
        public static string Benefits_FamilyCoverage {
            get {
                return ResourceManager.GetString("Benefits_FamilyCoverage", resourceCulture);
            }
        }
        
        public static string Benefits_FamilyPlan {
            get {
                return ResourceManager.GetString("Benefits_FamilyPlan", resourceCulture);
            }
        }
        
        public static string Benefits_GroupNumber {
            get {
                return ResourceManager.GetString("Benefits_GroupNumber", resourceCulture);
            }
        }
        
        public static string Benefits_LifeEvents {
            get {
                return ResourceManager.GetString("Benefits_LifeEvents", resourceCulture);
            }
        }
        
        public static string Benefits_LoadingBenefits {
            get {
                return ResourceManager.GetString("Benefits_LoadingBenefits", resourceCulture);
            }
        }
        
        public static string Benefits_Max {
            get {
                return ResourceManager.GetString("Benefits_Max", resourceCulture);
            }
        }
        
        public static string Benefits_Me {
            get {
                return ResourceManager.GetString("Benefits_Me", resourceCulture);
            }
        }
        
        public static string Benefits_MembershipNo {
            get {
                return ResourceManager.GetString("Benefits_MembershipNo", resourceCulture);
            }
        }
        
        public static string Benefits_Mo {
            get {
                return ResourceManager.GetString("Benefits_Mo", resourceCulture);
            }
        }
        
        public static string Benefits_Month {
            get {
                return ResourceManager.GetString("Benefits_Month", resourceCulture);
            }
        }
        
        public static string Benefits_MyBenefits {
            get {
                return ResourceManager.GetString("Benefits_MyBenefits", resourceCulture);
            }
        }
        
        public static string Benefits_NoBenefits {
            get {
                return ResourceManager.GetString("Benefits_NoBenefits", resourceCulture);
            }
        }
        
        public static string Benefits_SpouseCoverage {
            get {
                return ResourceManager.GetString("Benefits_SpouseCoverage", resourceCulture);
            }
        }
        
        public static string Benefits_ToDisplayAtThisTime {
            get {
                return ResourceManager.GetString("Benefits_ToDisplayAtThisTime", resourceCulture);
            }
        }
        
        public static string Benefits_TotalAnnual {
            get {
                return ResourceManager.GetString("Benefits_TotalAnnual", resourceCulture);
            }
        }
        
        public static string Benefits_TotalCosts {
            get {
                return ResourceManager.GetString("Benefits_TotalCosts", resourceCulture);
            }
        }
        
        public static string Benefits_WeGotYouCovered {
            get {
                return ResourceManager.GetString("Benefits_WeGotYouCovered", resourceCulture);
            }
        }
        
        public static string Benefits_YouDeclinedAll {
            get {
                return ResourceManager.GetString("Benefits_YouDeclinedAll", resourceCulture);
            }
        }
        
        public static string Benefits_YourCost {
            get {
                return ResourceManager.GetString("Benefits_YourCost", resourceCulture);
            }
        }
        
        public static string BenefitsDashboard {
            get {
                return ResourceManager.GetString("BenefitsDashboard", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_AnythingElseWeShouldKnow {
            get {
                return ResourceManager.GetString("BenefitsQLE_AnythingElseWeShouldKnow", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_ChangesToMake {
            get {
                return ResourceManager.GetString("BenefitsQLE_ChangesToMake", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_DateOfQLE {
            get {
                return ResourceManager.GetString("BenefitsQLE_DateOfQLE", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_DeleteErrorMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeleteErrorMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_DeletePopupMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeletePopupMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_DeleteProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeleteProgressDialogMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_DeleteSuccessMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeleteSuccessMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_DocumentUploadDesc {
            get {
                return ResourceManager.GetString("BenefitsQLE_DocumentUploadDesc", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_EditLifeEvent {
            get {
                return ResourceManager.GetString("BenefitsQLE_EditLifeEvent", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_ErrorMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_ErrorMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_ErrorSubmitMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_ErrorSubmitMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_File {
            get {
                return ResourceManager.GetString("BenefitsQLE_File", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_LoadingLifeEventsProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_LoadingLifeEventsProgressDialogMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_LoadingProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_LoadingProgressDialogMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_NewLifeEvent {
            get {
                return ResourceManager.GetString("BenefitsQLE_NewLifeEvent", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_NewLifeEventDescription {
            get {
                return ResourceManager.GetString("BenefitsQLE_NewLifeEventDescription", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_NoLifeEvents {
            get {
                return ResourceManager.GetString("BenefitsQLE_NoLifeEvents", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_PlansToChange {
            get {
                return ResourceManager.GetString("BenefitsQLE_PlansToChange", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_Request {
            get {
                return ResourceManager.GetString("BenefitsQLE_Request", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_RequestText {
            get {
                return ResourceManager.GetString("BenefitsQLE_RequestText", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_Required {
            get {
                return ResourceManager.GetString("BenefitsQLE_Required", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_SubmitErrorMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_SubmitErrorMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_SubmitProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_SubmitProgressDialogMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_SuccessMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_SuccessMessage", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_TotalMonthlyCost {
            get {
                return ResourceManager.GetString("BenefitsQLE_TotalMonthlyCost", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_TypeOfQLE {
            get {
                return ResourceManager.GetString("BenefitsQLE_TypeOfQLE", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_ViewLifeEvent {
            get {
                return ResourceManager.GetString("BenefitsQLE_ViewLifeEvent", resourceCulture);
            }
        }
        
        public static string BenefitsQLE_WeNeedFollowingDocs {
            get {
                return ResourceManager.GetString("BenefitsQLE_WeNeedFollowingDocs", resourceCulture);
            }
        }
        
        public static string CoverageWithInput {
            get {
                return ResourceManager.GetString("CoverageWithInput", resourceCulture);
            }
        }
        
        public static string DropCoverage {
            get {
                return ResourceManager.GetString("DropCoverage", resourceCulture);
            }
        }
        
        public static string DropPartnerCoverage {
            get {
                return ResourceManager.GetString("DropPartnerCoverage", resourceCulture);
            }
        }
        
        public static string DropSpouseCoverage {
            get {
                return ResourceManager.GetString("DropSpouseCoverage", resourceCulture);
            }
        }
        
        public static string EnrollChangeCoverage {
            get {
                return ResourceManager.GetString("EnrollChangeCoverage", resourceCulture);
            }
        }
        
        public static string EnrollCoverage {
            get {
                return ResourceManager.GetString("EnrollCoverage", resourceCulture);
            }
        }
        
        public static string ErrorOccuredWithSelectedFile {
            get {
                return ResourceManager.GetString("ErrorOccuredWithSelectedFile", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string QLEChanges {
            get {
                return ResourceManager.GetString("QLEChanges", resourceCulture);
            }
        }
        
        public static string QLETypes {
            get {
                return ResourceManager.GetString("QLETypes", resourceCulture);
            }
        }
    }
}
