/*
 * Holds the English text for the benefits dashboard and the qualifying life event screens as
 * public static readonly strings, read through the class name without an instance. The prefix
 * groups the fields by screen: Benefits_ for plan, coverage and cost display, and BenefitsQLE_ for
 * creating, viewing, submitting and deleting life events. Several entries are phrase fragments or
 * suffixes that read correctly only when joined to a value or to another entry.
 */
namespace ZalroTro.Mobile.Shared.Resources.Values
{
    /// <summary>
    /// Only static fields are declared, so instances carry no state; static readonly fields, unlike
    /// const, are read at run time, so code using them picks up changed text without being
    /// recompiled.
    /// </summary>
    public class BenefitsStrings
    {
        public static readonly string Benefits = @"Benefits";

        public static readonly string BenefitsDashboard = "Benefits Dashboard";

        // Benefit Dashboard
        public static readonly string Benefits_TotalCosts = "Total cost:";
        /// <summary>
        /// The labels here end in a colon with no trailing space, so a value shown beside them
        /// needs its own spacing, as in "Total Annual:" followed by " 1200".
        /// </summary>
        public static readonly string Benefits_TotalAnnual = "Total Annual:";
        public static readonly string Benefits_Max = "Max";
        public static readonly string Benefits_WeGotYouCovered = "We've got you covered!";
        public static readonly string Benefits_MyBenefits = "My Benefits";
        public static readonly string Benefits_LifeEvents = "Life Events";
        /// <summary>
        /// This entry and the next read as one message, "No Benefits to display at this time", when
        /// shown together.
        /// </summary>
        public static readonly string Benefits_NoBenefits = "No Benefits";
        public static readonly string Benefits_ToDisplayAtThisTime = "to display at this time";
        public static readonly string Benefits_YouDeclinedAll = "You declined all";
        public static readonly string Benefits_CurrentPlans = "Current Plans";
        public static readonly string Benefits_Details = "Details";
        public static readonly string Benefits_YourCost = "You pay:";
        public static readonly string Benefits_EmployeePays = "Employee pays:";
        public static readonly string Benefits_FamilyCoverage = "Family";
        public static readonly string Benefits_Me = "Me";
        public static readonly string Benefits_Employee = "Employee";
        /// <summary>
        /// With the next two entries and "Family", this gives four texts naming who a plan covers.
        /// </summary>
        public static readonly string Benefits_EmployeeOnly = "Employee only";
        public static readonly string Benefits_SpouseCoverage = "Employee and Spouse";
        public static readonly string Benefits_ChildrenCoverage = "Employee and Children";
        public static readonly string Benefits_CompanyContributions = "Company Contributions";
        public static readonly string Benefits_EmployeeContributions = "Employee Contributions";
        public static readonly string Benefits_EmployerCost = "Your company pays:";
        public static readonly string Benefits_Covered = "Covered";
        public static readonly string Benefits_MembershipNo = "Membership no.";
        public static readonly string Benefits_GroupNumber = "Group Number";
        /// <summary>
        /// Both per-month suffixes start with a slash and no space, so they attach directly to an
        /// amount: 45 plus "/mo" gives "45/mo", and with the next entry "45/month".
        /// </summary>
        public static readonly string Benefits_Mo = "/mo";
        public static readonly string Benefits_Month = "/month";
        public static readonly string Benefits_LoadingBenefits = "Loading benefits...";
        /// <summary>
        /// The trailing space lets a formatted date be appended directly, leaving one space between
        /// the colon and the date.
        /// </summary>
        public static readonly string Benefits_Effective = "Effective: ";
        /// <summary>
        /// The retrieval, delete, add and submit error texts in this class all end in "Would you
        /// like to try again?", so each fits a dialog that offers a retry choice.
        /// </summary>
        public static readonly string Benefits_ErrorMessage = "Unfortunately there was an error while retrieving your benefits. Would you like to try again?";
        public static readonly string Benefits_ErrorTitle = "Error";

        // Benefit Qualifying Life Events
        public static readonly string BenefitsQLE_DeleteErrorMessage = "Unfortunately there was an error while deleting your life event. Would you like to try again?";
        public static readonly string BenefitsQLE_DeleteSuccessMessage = "Your life event was successfully deleted"; 
        /// <summary>
        /// Holds the same text as BenefitsQLE_SubmitMessage; being separate fields, either can be
        /// changed without affecting the other.
        /// </summary>
        public static readonly string BenefitsQLE_SuccessMessage = "Your life event was successfully submitted";
        public static readonly string BenefitsQLE_ErrorSubmitMessage = "Unfortunately there was an error while adding your life event. Would you like to try again?";
        public static readonly string BenefitsQLE_DeleteProgressDialogMessage = "Deleting life event...";
        public static readonly string BenefitsQLE_SubmitProgressDialogMessage = "Submitting life event...";
        public static readonly string BenefitsQLE_LoadingProgressDialogMessage = "Loading life events...";
        public static readonly string BenefitsQLE_LoadingLifeEventsProgressDialogMessage = "Loading...";
        public static readonly string BenefitsQLE_DeletePopupMessage = "Are you sure you want to delete this life event?";
        public static readonly string BenefitsQLE_ErrorMessage = "Unfortunately there was an error while retrieving your life events. Would you like to try again?";
        public static readonly string BenefitsQLE_Requested = "Requested";
        public static readonly string BenefitsQLE_Request = "Submit Request?";
        public static readonly string BenefitsQLE_RequestText = "Do you want to submit this request?";
        public static readonly string BenefitsQLE_SubmitMessage = "Your life event was successfully submitted"; 
        public static readonly string BenefitsQLE_SubmitErrorMessage = "Unfortunately there was an error while submitting your life event. Would you like to try again?";
        public static readonly string BenefitsQLE_NoLifeEvents = "No Life Events";
        /// <summary>
        /// Same text as Benefits_ToDisplayAtThisTime; with the preceding entry it reads "No Life
        /// Events to display at this time".
        /// </summary>
        public static readonly string BenefitsQLE_ToDisplayAtThisTime = "to display at this time";
        public static readonly string BenefitsQLE_NewLifeEvent = "New Life Event";
        public static readonly string BenefitsQLE_EditLifeEvent = "Edit Life Event";
        public static readonly string BenefitsQLE_ViewLifeEvent = "View Life Event"; 
        public static readonly string BenefitsQLE_NewLifeEventDescription = "Please Note: You must have a qualifying life event to be eligible to change or cancel your benefits outside of your company's annual Open Enrollment period. Please provide details below about your qualifying life event.";
        public static readonly string BenefitsQLE_TypeOfQLE = "Type of QLE";
        public static readonly string BenefitsQLE_DateOfQLE = "Date of QLE";
        public static readonly string BenefitsQLE_ChangesToMake = "Changes to make";
        public static readonly string BenefitsQLE_PlansToChange = "Plans to change";
        public static readonly string BenefitsQLE_AnythingElseWeShouldKnow = "Anything else we should know?";
        public static readonly string BenefitsQLE_WeNeedFollowingDocs = "We need the following documents:";
        public static readonly string BenefitsQLE_DocumentUploadDesc = "Select a number of documents to upload to support your Qualifying Life Events";
        public static readonly string BenefitsQLE_TotalMonthlyCost = "Total Monthly Costs";
        /// <summary>
        /// Starts lowercase and has no subject, so text placed before it completes it: "Date of
        /// QLE" plus a space and this entry gives "Date of QLE is required."
        /// </summary>
        public static readonly string BenefitsQLE_Required = "is required.";
        public static readonly string BenefitsQLE_File = "File upload";
    }
}
