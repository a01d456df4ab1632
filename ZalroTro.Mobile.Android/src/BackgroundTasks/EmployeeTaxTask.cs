/*
 * Syncs an employee's tax records between the server and the local store, and converts records
 * between the server model and the local model. GetEmployeeTaxes fetches through ApiProxy, deletes
 * the reported IDs locally, maps the returned records with SwagToMobileList and refreshes the
 * local table, stamped with the server time. UpdateEmployeeTaxes sends a put body, which
 * MobileToSwag can build from a local record. Both network methods catch every exception, log it
 * through DataContext.SaveException and return whatever result they got before the failure. Each
 * runs the caller's callback only after its server call has returned.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WebService;
using EmployeeTax = ZalroTro.Presentation.Mobile.EmployeeTax;
namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    /// <summary>
    /// Has only static methods and no fields, so calls share nothing except the DataContext store
    /// and can run independently of each other.
    /// </summary>
    public class EmployeeTaxTask
    {

        /// <summary>
        /// Pulls tax records changed since the given offset, removes the ones the server reports
        /// deleted, stores the rest, then runs the callback. Returns null if any step throws, and
        /// the callback is then skipped.
        /// </summary>
        public async static Task<EmployeeTaxGetResponse> GetEmployeeTaxes(int employeeId, DateTimeOffset offset,Action action)
        {
            // Assigned only when the fetch completes. A failure before that gives null. A failure
            // in the deletion, the refresh or the callback still returns the fetched response.
            EmployeeTaxGetResponse operation = null;

            try
            {
                // A new proxy and a new time-card service are built on each call, and neither is
                // kept between syncs.
                var proxy = new ApiProxy();
                MyTimeCardService timeCardService = new MyTimeCardService();
                // Server time is read before the fetch so the stored refresh stamp is no later
                // than the data it covers; a change made during the request is then picked up on
                // the next sync.
                var rawResult = timeCardService.GetServerDateTime();

                // The employee ID and offset are passed straight to the server. If it returns
                // null, reading DeletedTaxIDs below throws, and the catch turns that into a null
                // result.
                operation = await proxy.EmployeeTax_GetAsync(employeeId, offset);

                // Deletions are applied before the refresh so a record the server both removed and
                // returned is not left behind.
                var listOfDeletedTaxes=operation.DeletedTaxIDs.ToArray();

                // If DeletedTaxIDs is null, ToArray throws before any local change is made. An
                // empty list still reaches this call, as an empty array.
                DataContext.DeleteEmployeeTaxRecords(listOfDeletedTaxes);
                // A null EmployeeTaxes list throws inside the mapping after the deletions above
                // are applied, so those deletions stay in place while no refreshed rows are
                // stored.
                List<EmployeeTax> taxesList = SwagToMobileList(operation.EmployeeTaxes);

                // The rows are stored with the server time read before the fetch, not with the
                // device clock.
                DataContext.RefreshEmployeeTaxTable(taxesList, rawResult);

                // Runs only after the local table is updated, so the callback sees the new rows.
                action();
            }
            catch (Exception e)
            {
                // Any failure, including a failure from the callback itself, is logged rather than
                // thrown; callers must check for null.
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(GetEmployeeTaxes), e);
            }

            // Null only when the failure happened before the fetch returned, so a non-null result
            // does not show that the local update and the callback finished.
            return operation;
        }


        /// <summary>
        /// Sends one tax record to the server. The callback runs only when the put succeeds; on
        /// failure the result is null and nothing is thrown.
        /// </summary>
        public async static Task<Shared.SwagProxy.EmployeeTax> UpdateEmployeeTaxes(EmployeeTaxPutModel employeeTax ,int? employeeID, Action action)
        {
            // Stays null if the put throws. Once it is assigned, a throw from the callback is
            // caught, and the server's response is still returned.
            Shared.SwagProxy.EmployeeTax operation=null;

            try
            {
                var proxy = new ApiProxy();
                // The nullable employee ID goes to the proxy unchanged, with no check of its own
                // here.
                operation= await proxy.EmployeeTax_PutAsync(employeeTax, employeeID);
                // The callback gets no arguments, so it cannot see the returned record. No
                // ConfigureAwait is used, so it resumes on the context captured at the await, if
                // there is one.
                action();
            }
            catch (Exception e)
            {
                // The log key is "EmployeeTaxTask.UpdateEmployeeTaxes", built with nameof so that
                // it follows renames of the class or method.
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(UpdateEmployeeTaxes), e);
            }

            return operation;
        }


        /// <summary>
        /// Copies each server record field by field into the local model. An empty input gives an
        /// empty list. ModifiedOn keeps only the DateTime part, so the offset is dropped.
        /// </summary>
        public static List<EmployeeTax> SwagToMobileList(List<Shared.SwagProxy.EmployeeTax> employeeTaxes)
        {
            var employeeMobileTaxes = new List<EmployeeTax>();


            EmployeeTax employeeTax;
            // A null list throws a NullReferenceException here, and a null element throws at its
            // first property read. GetEmployeeTaxes turns either into a logged failure through its
            // catch.
            foreach (var like in employeeTaxes)
            {
                // A fresh object is made per element, so each list entry is a distinct object even
                // though the variable is declared outside the loop. For example, three server
                // records give three separate local records in the same order.
                employeeTax = new EmployeeTax();

                employeeTax.ModifiedOn = like.ModifiedOn;
                employeeTax.AdditionalAmount = like.AdditionalAmount;
                employeeTax.AdditionalWitholdingType = like.AdditionalWitholdingType;
                employeeTax.StateTaxTableLable = like.StateTaxTableLable;
                employeeTax.UseExemtions = like.UseExemtions;
                employeeTax.ExemptionsLable = like.ExemptionsLable;
                employeeTax.ExemptionsDescriptionHelper = like.ExemptionsDescriptionHelper;
                employeeTax.AllowAdditional = like.AllowAdditional;
                employeeTax.UseStateTaxTable = like.UseStateTaxTable;
                employeeTax.StateTaxTableID = like.StateTaxTableID;
                employeeTax.SpecialExemptionsLable = like.SpecialExemptionsLable;
                employeeTax.UseSpecialExemtions = like.UseSpecialExemtions;
                employeeTax.SpecialExemptions = like.SpecialExemptions;
                employeeTax.SpecialExemptionsDescriptionHelper = like.SpecialExemptionsDescriptionHelper;
                employeeTax.StateTaxTableDescriptionHelper = like.StateTaxTableDescriptionHelper;
                employeeTax.Exemptions = like.Exemptions;
                employeeTax.FillingStatusID = like.FillingStatusID;
                employeeTax.TaxCode = like.TaxCode;
                employeeTax.EmployeeTaxID = like.EmployeeTaxID;
                employeeTax.TaxCodeID = like.TaxCodeID;
                employeeTax.EmployeeID = like.EmployeeID;
                employeeTax.AvalibleFillingStatus = like.AvalibleFillingStatus;

                // The dependent credit, other income, deductions and multiple jobs groups each
                // carry a use flag, a value, a label and a description helper, and each group is
                // copied as a set of four.
                employeeTax.UseDependentCredit = like.UseDependentCredit;
                employeeTax.DependentCredit = like.DependentCredit;
                employeeTax.DependentCreditLable = like.DependentCreditLable;
                employeeTax.DependentCreditDescriptionHelper = like.DependentCreditDescriptionHelper;
                employeeTax.UseOtherIncome = like.UseOtherIncome;
                employeeTax.OtherIncome = like.OtherIncome;
                employeeTax.OtherIncomeLable = like.OtherIncomeLable;
                employeeTax.OtherIncomeDescriptionHelper = like.OtherIncomeDescriptionHelper;
                employeeTax.UseDeductions = like.UseDeductions;
                employeeTax.Deductions = like.Deductions;
                employeeTax.DeductionsLable = like.DeductionsLable;
                employeeTax.DeductionsDescriptionHelper = like.DeductionsDescriptionHelper;
                employeeTax.UseMultipleJobs = like.UseMultipleJobs;
                employeeTax.MultipleJobs = like.MultipleJobs;
                employeeTax.MultipleJobsLable = like.MultipleJobsLable;
                employeeTax.MultipleJobsDescriptionHelper = like.MultipleJobsDescriptionHelper;

                employeeTax.AvaliblePSDCodes = like.AvaliblePSDCodes;
                employeeTax.ResidentPSDCode = like.ResidentPSDCode;
                employeeTax.ResidentPSDCodeLabel = like.ResidentPSDCodeLabel;
                employeeTax.UsePSDCode = like.UsePSDCode;
                employeeTax.ResidentPSDCodeDescriptionHelper = like.ResidentPSDCodeDescriptionHelper;

                employeeTax.AvalibleStateTaxTables = like.AvalibleStateTaxTables;


                employeeMobileTaxes.Add(employeeTax);
            }

            return employeeMobileTaxes;
        }


        /// <summary>
        /// Builds the put body from a local record. The cast turns ModifiedOn back into a
        /// DateTimeOffset, so the zone it gets depends on the DateTime kind stored locally.
        /// </summary>
        public static EmployeeTaxPutModel MobileToSwag(EmployeeTax employeeTax)
        {

            // The put model wraps a single server record. Nothing else on the model is set here,
            // so its other members keep their defaults.
            EmployeeTaxPutModel operationModel = new EmployeeTaxPutModel();
            // The nested record must exist before the copies below, because each of them assigns
            // through operationModel.EmployeeTax.
            operationModel.EmployeeTax = new ZalroTro.Mobile.Shared.SwagProxy.EmployeeTax();

            // DateTimeOffset.DateTime takes the clock time and drops the offset, so the value sent
            // has Unspecified kind.
            operationModel.EmployeeTax.ModifiedOn = ((DateTimeOffset)employeeTax.ModifiedOn).DateTime;
            operationModel.EmployeeTax.AdditionalAmount = employeeTax.AdditionalAmount;
            operationModel.EmployeeTax.AdditionalWitholdingType = employeeTax.AdditionalWitholdingType;
            operationModel.EmployeeTax.StateTaxTableLable = employeeTax.StateTaxTableLable;

            operationModel.EmployeeTax.SpecialExemptionsLable = employeeTax.SpecialExemptionsLable;
            operationModel.EmployeeTax.ExemptionsLable = employeeTax.ExemptionsLable;
            operationModel.EmployeeTax.AllowAdditional = employeeTax.AllowAdditional;
            operationModel.EmployeeTax.UseStateTaxTable = employeeTax.UseStateTaxTable;
            operationModel.EmployeeTax.StateTaxTableID = employeeTax.StateTaxTableID;
            operationModel.EmployeeTax.UseExemtions = employeeTax.UseExemtions;
            operationModel.EmployeeTax.UseSpecialExemtions = employeeTax.UseSpecialExemtions;
            operationModel.EmployeeTax.SpecialExemptions = employeeTax.SpecialExemptions;
            operationModel.EmployeeTax.Exemptions = employeeTax.Exemptions;
            operationModel.EmployeeTax.FillingStatusID = employeeTax.FillingStatusID;
            operationModel.EmployeeTax.TaxCode = employeeTax.TaxCode;
            operationModel.EmployeeTax.EmployeeTaxID = employeeTax.EmployeeTaxID;
            operationModel.EmployeeTax.TaxCodeID = employeeTax.TaxCodeID;
            operationModel.EmployeeTax.EmployeeID = employeeTax.EmployeeID;
            operationModel.EmployeeTax.AvalibleFillingStatus = employeeTax.AvalibleFillingStatus;
            operationModel.EmployeeTax.AvalibleStateTaxTables = employeeTax.AvalibleStateTaxTables;

            operationModel.EmployeeTax.StateTaxTableID = employeeTax.StateTaxTableID;
            operationModel.EmployeeTax.UseDependentCredit = employeeTax.UseDependentCredit;
            operationModel.EmployeeTax.DependentCredit = employeeTax.DependentCredit;
            operationModel.EmployeeTax.DependentCreditLable = employeeTax.DependentCreditLable;
            operationModel.EmployeeTax.DependentCreditDescriptionHelper = employeeTax.DependentCreditDescriptionHelper;
            operationModel.EmployeeTax.UseOtherIncome = employeeTax.UseOtherIncome;
            operationModel.EmployeeTax.OtherIncome = employeeTax.OtherIncome;
            operationModel.EmployeeTax.OtherIncomeLable = employeeTax.OtherIncomeLable;
            operationModel.EmployeeTax.OtherIncomeDescriptionHelper = employeeTax.OtherIncomeDescriptionHelper;
            operationModel.EmployeeTax.UseDeductions = employeeTax.UseDeductions;
            operationModel.EmployeeTax.Deductions = employeeTax.Deductions;
            operationModel.EmployeeTax.DeductionsLable = employeeTax.DeductionsLable;
            operationModel.EmployeeTax.DeductionsDescriptionHelper = employeeTax.DeductionsDescriptionHelper;
            operationModel.EmployeeTax.UseMultipleJobs = employeeTax.UseMultipleJobs;
            operationModel.EmployeeTax.MultipleJobs = employeeTax.MultipleJobs;
            operationModel.EmployeeTax.MultipleJobsLable = employeeTax.MultipleJobsLable;
            operationModel.EmployeeTax.MultipleJobsDescriptionHelper = employeeTax.MultipleJobsDescriptionHelper;
            operationModel.EmployeeTax.AvaliblePSDCodes = employeeTax.AvaliblePSDCodes;
            operationModel.EmployeeTax.ResidentPSDCode = employeeTax.ResidentPSDCode;
            operationModel.EmployeeTax.ResidentPSDCodeLabel = employeeTax.ResidentPSDCodeLabel;
            operationModel.EmployeeTax.UsePSDCode = employeeTax.UsePSDCode;
            operationModel.EmployeeTax.ResidentPSDCodeDescriptionHelper = employeeTax.ResidentPSDCodeDescriptionHelper;
            operationModel.EmployeeTax.StateTaxTableDescriptionHelper = employeeTax.StateTaxTableDescriptionHelper;
            operationModel.EmployeeTax.SpecialExemptionsDescriptionHelper = employeeTax.SpecialExemptionsDescriptionHelper;
            operationModel.EmployeeTax.ExemptionsDescriptionHelper = employeeTax.ExemptionsDescriptionHelper;

            return operationModel;
        }
    }
}
