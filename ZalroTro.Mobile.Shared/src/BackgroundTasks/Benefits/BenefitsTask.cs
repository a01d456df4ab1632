/*
 * Wraps the benefit calls to the internal API. Each static method creates a new ApiProxy, awaits
 * one request with ConfigureAwait(false) so the continuation does not need the caller's context,
 * and returns the server's list as is. Any exception is logged through DataContext.SaveException
 * under a "BenefitsTask.Method" label and becomes a null result. Callers must therefore treat null
 * as failure, not as an empty list. No state is kept between calls.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Benefits
{
    public class BenefitsTask
    {
        public static async Task<List<TimeClockEmployeeBeneficiary>> GetBeneficiaries()
        {
            try
            {
                return await new ApiProxy().Benefits_GetBeneficiariesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // A null return, rather than an empty list, is the only signal to the caller that
                // the request failed.
                DataContext.SaveException(nameof(BenefitsTask) + "." + nameof(GetBeneficiaries), ex);
                return null;
            }
        }

        public static async Task<List<BenefitPlanEmployee>> GetActiveBenefitPlans(BenefitPlansViewType viewType)
        {
            try
            {
                return await new ApiProxy().Benefits_GetEmployeeActiveBenfitPlansAsync(viewType).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsTask) + "." + nameof(GetActiveBenefitPlans), ex);
                return null;
            }
        }

        public static async Task<List<BenefitPlanEmployee>> GetActiveBenefitPlansForEmployee(int employeeId, BenefitPlansViewType viewType)
        {
            try
            {
                // Unlike the other methods, this one asks about another employee and scopes the
                // request to GlobalContext.SelectedDivisionId, read at the moment of the call.
                return await new ApiProxy().SupervisorAdminBenefits_GetActiveBenfitPlansForEmployeeAsync(employeeId, viewType, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsTask) + "." + nameof(GetActiveBenefitPlansForEmployee), ex);
                return null;
            }
        }

        public static async Task<List<TimeClockEmployeeDependent>> GetDependents()
        {
            try
            {
                return await new ApiProxy().Benefits_GetDependentsAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsTask) + "." + nameof(GetDependents), ex);
                return null;
            }
        }

        /// <summary>
        /// types is forwarded to the API unchanged, with no filtering or checks here.
        /// </summary>
        public static async Task<List<BenefitLogoFileResponse>> GetLogoFiles(IEnumerable<string> types)
        {
            try
            {
                return await new ApiProxy().Benefits_GetLogoFilesAsync(types).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsTask) + "." + nameof(GetLogoFiles), ex);
                return null;
            }
        }
    }
}
