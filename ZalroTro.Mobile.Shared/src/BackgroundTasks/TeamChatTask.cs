/*
 * Prepares team chat. GetParams asks the server for chat settings for this device.
 * GetUnreadMessages returns the unread count, but only when the feature flags enable team chat,
 * and it fetches and stores the flags first if none are saved. Both methods log failures and
 * return their defaults, null and 0.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class TeamChatTask
    {
        /// <summary>
        /// isAndroidOriOS is passed to the server unchanged.
        /// </summary>
        public static async Task<TeamChatModel> GetParams(int isAndroidOriOS)
        {
            TeamChatModel results = null;
            try
            {
                var pnc = DataContext.GetPushNotificationRecordByUser(GlobalContext.UserName);
                var api = new ApiProxy();
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                // The device id is sent only if this user has a stored push record with Enabled
                // set; otherwise null is sent.
                results = await api.TeamChat_GetParamsAsync(divId, isAndroidOriOS, (pnc != null && pnc.Enabled) ? pnc.DeviceID : null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, nameof(TeamChatModel) + "." + nameof(GetParams), "");
            }

            return results;
        }

        public static async Task<int> GetUnreadMessages()
        {
            int count = 0;

            try
            {
                var flags = DataContext.GetFeatureFlagObject();

                if (flags == null)
                {
                    var config = await FeatureFlagTask.GetFeatureFlags().ConfigureAwait(false);
                    DataContext.InsertFeatureFlagObject(config);
                    // Flags are read back from the store after inserting, so the check below uses
                    // the stored copy; if it is still null the count stays 0.
                    flags = DataContext.GetFeatureFlagObject();
                }

                if(flags != null && flags.EnableTeamChat)
                {
                    var api = new ApiProxy();
                    var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                    count = await api.TeamChat_GetUnreadMessageCountAsync(divId).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, nameof(TeamChatModel) + "." + nameof(GetUnreadMessages), "");
            }
            return count;
        }
    }
}
