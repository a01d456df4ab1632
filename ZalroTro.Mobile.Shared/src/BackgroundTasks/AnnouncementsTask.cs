/*
 * Reads dashboard announcements and their count through ApiProxy, scoping both requests to the
 * selected division only when the user is a supervisor. Failures are logged and swallowed, so
 * callers get null for the list or 0 for the count instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class AnnouncementsTask
    {
        public static async Task<List<LookupEntity>> GetAnnouncements()
        {
            List<LookupEntity> results = null;
            try
            {
                var apiProxy = new ApiProxy();
                // Non-supervisors send null as the division, e.g. a supervisor with
                // SelectedDivisionId 5 sends 5 while an employee sends null.
                int? divisionId = null; 
                if (GlobalContext.IsSupervisor)
                    divisionId = GlobalContext.SelectedDivisionId;
                results = await apiProxy.DashboardAnnouncement_GetAsync(divisionId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AnnouncementsTask) + "." + nameof(GetAnnouncements), e);
            }
            return results;
        }

        public static async Task<int> GetAnnouncementCount()
        {
            // Stays 0 when the request throws, which callers cannot tell apart from an empty
            // count.
            int results = 0;
            try
            {
                var apiProxy = new ApiProxy();
                int? divisionId = null; 
                if (GlobalContext.IsSupervisor)
                    divisionId = GlobalContext.SelectedDivisionId;
                results = await apiProxy.DashboardAnnouncement_AnnouncementCountAsync(divisionId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AnnouncementsTask) + "." + nameof(GetAnnouncements), e);
            }
            return results;
        }
    }
}
