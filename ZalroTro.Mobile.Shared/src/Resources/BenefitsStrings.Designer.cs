namespace ZalroTro.Mobile.Shared.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BenefitsStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BenefitsStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalroTro.Mobile.Shared.Resources.BenefitsStrings", typeof(BenefitsStrings).Assembly);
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

        /// <summary>
        ///   Looks up a localized string similar to Benefits.
        /// </summary>
        public static string Benefits {
            get {
                return ResourceManager.GetString("Benefits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By closing the shift you are done with every action related with attendance for today, are you sure you want to close the shift ?.
        /// </summary>
        public static string Benefits_AreYouSure {
            get {
                return ResourceManager.GetString("Benefits_AreYouSure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Children Coverage.
        /// </summary>
        public static string Benefits_ChildrenCoverage {
            get {
                return ResourceManager.GetString("Benefits_ChildrenCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Benefits_CloseShift {
            get {
                return ResourceManager.GetString("Benefits_CloseShift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company Contributions.
        /// </summary>
        public static string Benefits_CompanyContributions {
            get {
                return ResourceManager.GetString("Benefits_CompanyContributions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Covered.
        /// </summary>
        public static string Benefits_Covered {
            get {
                return ResourceManager.GetString("Benefits_Covered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Coverage.
        /// </summary>
        public static string Benefits_CurrentPlans {
            get {
                return ResourceManager.GetString("Benefits_CurrentPlans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent removed.
        /// </summary>
        public static string Benefits_DependentDeleted {
            get {
                return ResourceManager.GetString("Benefits_DependentDeleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string Benefits_Details {
            get {
                return ResourceManager.GetString("Benefits_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective:.
        /// </summary>
        public static string Benefits_Effective {
            get {
                return ResourceManager.GetString("Benefits_Effective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee.
        /// </summary>
        public static string Benefits_Employee {
            get {
                return ResourceManager.GetString("Benefits_Employee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee Contributions.
        /// </summary>
        public static string Benefits_EmployeeContributions {
            get {
                return ResourceManager.GetString("Benefits_EmployeeContributions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee Only.
        /// </summary>
        public static string Benefits_EmployeeOnly {
            get {
                return ResourceManager.GetString("Benefits_EmployeeOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee Pays.
        /// </summary>
        public static string Benefits_EmployeePays {
            get {
                return ResourceManager.GetString("Benefits_EmployeePays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee + Spouse.
        /// </summary>
        public static string Benefits_EmployeeSpouse {
            get {
                return ResourceManager.GetString("Benefits_EmployeeSpouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee + Child(ren).
        /// </summary>
        public static string Benefits_EmployeeWithChildren {
            get {
                return ResourceManager.GetString("Benefits_EmployeeWithChildren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employer Cost.
        /// </summary>
        public static string Benefits_EmployerCost {
            get {
                return ResourceManager.GetString("Benefits_EmployerCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading benefits.
        /// </summary>
        public static string Benefits_ErrorMessage {
            get {
                return ResourceManager.GetString("Benefits_ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Family Coverage.
        /// </summary>
        public static string Benefits_FamilyCoverage {
            get {
                return ResourceManager.GetString("Benefits_FamilyCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Family Plan.
        /// </summary>
        public static string Benefits_FamilyPlan {
            get {
                return ResourceManager.GetString("Benefits_FamilyPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group No: .
        /// </summary>
        public static string Benefits_GroupNumber {
            get {
                return ResourceManager.GetString("Benefits_GroupNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Life Events.
        /// </summary>
        public static string Benefits_LifeEvents {
            get {
                return ResourceManager.GetString("Benefits_LifeEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading benefits....
        /// </summary>
        public static string Benefits_LoadingBenefits {
            get {
                return ResourceManager.GetString("Benefits_LoadingBenefits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max.
        /// </summary>
        public static string Benefits_Max {
            get {
                return ResourceManager.GetString("Benefits_Max", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Me.
        /// </summary>
        public static string Benefits_Me {
            get {
                return ResourceManager.GetString("Benefits_Me", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Membership No: .
        /// </summary>
        public static string Benefits_MembershipNo {
            get {
                return ResourceManager.GetString("Benefits_MembershipNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mo.
        /// </summary>
        public static string Benefits_Mo {
            get {
                return ResourceManager.GetString("Benefits_Mo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        public static string Benefits_Month {
            get {
                return ResourceManager.GetString("Benefits_Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Benefits.
        /// </summary>
        public static string Benefits_MyBenefits {
            get {
                return ResourceManager.GetString("Benefits_MyBenefits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No benefits.
        /// </summary>
        public static string Benefits_NoBenefits {
            get {
                return ResourceManager.GetString("Benefits_NoBenefits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spouse Coverage.
        /// </summary>
        public static string Benefits_SpouseCoverage {
            get {
                return ResourceManager.GetString("Benefits_SpouseCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing to be displayed at this time.
        /// </summary>
        public static string Benefits_ToDisplayAtThisTime {
            get {
                return ResourceManager.GetString("Benefits_ToDisplayAtThisTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Annual.
        /// </summary>
        public static string Benefits_TotalAnnual {
            get {
                return ResourceManager.GetString("Benefits_TotalAnnual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Costs.
        /// </summary>
        public static string Benefits_TotalCosts {
            get {
                return ResourceManager.GetString("Benefits_TotalCosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We&apos;ve got you covered.
        /// </summary>
        public static string Benefits_WeGotYouCovered {
            get {
                return ResourceManager.GetString("Benefits_WeGotYouCovered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You declined all benefits!.
        /// </summary>
        public static string Benefits_YouDeclinedAll {
            get {
                return ResourceManager.GetString("Benefits_YouDeclinedAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Cost.
        /// </summary>
        public static string Benefits_YourCost {
            get {
                return ResourceManager.GetString("Benefits_YourCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Benefits and Rewards.
        /// </summary>
        public static string BenefitsDashboard {
            get {
                return ResourceManager.GetString("BenefitsDashboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anything else we should know?.
        /// </summary>
        public static string BenefitsQLE_AnythingElseWeShouldKnow {
            get {
                return ResourceManager.GetString("BenefitsQLE_AnythingElseWeShouldKnow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes to Make.
        /// </summary>
        public static string BenefitsQLE_ChangesToMake {
            get {
                return ResourceManager.GetString("BenefitsQLE_ChangesToMake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date of QLE.
        /// </summary>
        public static string BenefitsQLE_DateOfQLE {
            get {
                return ResourceManager.GetString("BenefitsQLE_DateOfQLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error deleting QLE.
        /// </summary>
        public static string BenefitsQLE_DeleteErrorMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeleteErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QLE will be deleted do you want to proceed ?.
        /// </summary>
        public static string BenefitsQLE_DeletePopupMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeletePopupMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting QLE....
        /// </summary>
        public static string BenefitsQLE_DeleteProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeleteProgressDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted successfully.
        /// </summary>
        public static string BenefitsQLE_DeleteSuccessMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_DeleteSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allowable file types: JPG, GIF, PNG, DOC, XLS, PDF.
        /// </summary>
        public static string BenefitsQLE_DocumentUploadDesc {
            get {
                return ResourceManager.GetString("BenefitsQLE_DocumentUploadDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Life Event.
        /// </summary>
        public static string BenefitsQLE_EditLifeEvent {
            get {
                return ResourceManager.GetString("BenefitsQLE_EditLifeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading Life Event Details.
        /// </summary>
        public static string BenefitsQLE_ErrorMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error occurred while submitting document.
        /// </summary>
        public static string BenefitsQLE_ErrorSubmitMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_ErrorSubmitMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string BenefitsQLE_File {
            get {
                return ResourceManager.GetString("BenefitsQLE_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading life events....
        /// </summary>
        public static string BenefitsQLE_LoadingLifeEventsProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_LoadingLifeEventsProgressDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading Details....
        /// </summary>
        public static string BenefitsQLE_LoadingProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_LoadingProgressDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Life Event.
        /// </summary>
        public static string BenefitsQLE_NewLifeEvent {
            get {
                return ResourceManager.GetString("BenefitsQLE_NewLifeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Congratulations on your Life Event!.
        /// </summary>
        public static string BenefitsQLE_NewLifeEventDescription {
            get {
                return ResourceManager.GetString("BenefitsQLE_NewLifeEventDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No life events.
        /// </summary>
        public static string BenefitsQLE_NoLifeEvents {
            get {
                return ResourceManager.GetString("BenefitsQLE_NoLifeEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plans to Change.
        /// </summary>
        public static string BenefitsQLE_PlansToChange {
            get {
                return ResourceManager.GetString("BenefitsQLE_PlansToChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request.
        /// </summary>
        public static string BenefitsQLE_Request {
            get {
                return ResourceManager.GetString("BenefitsQLE_Request", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You would like to submit the following request.
        /// </summary>
        public static string BenefitsQLE_RequestText {
            get {
                return ResourceManager.GetString("BenefitsQLE_RequestText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required.
        /// </summary>
        public static string BenefitsQLE_Required {
            get {
                return ResourceManager.GetString("BenefitsQLE_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error occurred while submitting life event....
        /// </summary>
        public static string BenefitsQLE_SubmitErrorMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_SubmitErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submitting Life Event....
        /// </summary>
        public static string BenefitsQLE_SubmitProgressDialogMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_SubmitProgressDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Life Event Request has been submitted.
        /// </summary>
        public static string BenefitsQLE_SuccessMessage {
            get {
                return ResourceManager.GetString("BenefitsQLE_SuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Monthly Cost.
        /// </summary>
        public static string BenefitsQLE_TotalMonthlyCost {
            get {
                return ResourceManager.GetString("BenefitsQLE_TotalMonthlyCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of QLE.
        /// </summary>
        public static string BenefitsQLE_TypeOfQLE {
            get {
                return ResourceManager.GetString("BenefitsQLE_TypeOfQLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Life Event.
        /// </summary>
        public static string BenefitsQLE_ViewLifeEvent {
            get {
                return ResourceManager.GetString("BenefitsQLE_ViewLifeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We need the following Document.
        /// </summary>
        public static string BenefitsQLE_WeNeedFollowingDocs {
            get {
                return ResourceManager.GetString("BenefitsQLE_WeNeedFollowingDocs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter coverage.
        /// </summary>
        public static string CoverageWithInput {
            get {
                return ResourceManager.GetString("CoverageWithInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please drop coverage?.
        /// </summary>
        public static string DropCoverage {
            get {
                return ResourceManager.GetString("DropCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please drop partner from this coverage.
        /// </summary>
        public static string DropPartnerCoverage {
            get {
                return ResourceManager.GetString("DropPartnerCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please drop Spouse from this coverage.
        /// </summary>
        public static string DropSpouseCoverage {
            get {
                return ResourceManager.GetString("DropSpouseCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment successfull with annual election change..
        /// </summary>
        public static string EnrollChangeCoverage {
            get {
                return ResourceManager.GetString("EnrollChangeCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready to enroll, are you sure?.
        /// </summary>
        public static string EnrollCoverage {
            get {
                return ResourceManager.GetString("EnrollCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error occurred while selecting the file..
        /// </summary>
        public static string ErrorOccuredWithSelectedFile {
            get {
                return ResourceManager.GetString("ErrorOccuredWithSelectedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What would you like to change?.
        /// </summary>
        public static string QLEChanges {
            get {
                return ResourceManager.GetString("QLEChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What&apos;s the reason for your request?.
        /// </summary>
        public static string QLETypes {
            get {
                return ResourceManager.GetString("QLETypes", resourceCulture);
            }
        }
    }
}
