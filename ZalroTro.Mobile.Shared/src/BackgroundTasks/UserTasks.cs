/*
 * Wraps the user task endpoints of the API proxy, plus a username login lookup. Every task call
 * sends GlobalContext.SelectedDivisionId only when the user is a supervisor, and null otherwise.
 * Failures are logged with DataContext.SaveException and turned into a default result (null, 0 or
 * false), with the optional failed callback on update and delete.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class UserTasks
    {
        public static async Task<SwagProxy.UserTask> GetUserTask(int userTaskID)
        {
            try
            {
                return await new ApiProxy().UserTasks_GetAsync(userTaskID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTasks.GetUserTask", e);

                return null;
            }
        }

        /// <summary>
        /// Looks up login details for a username with no division; null covers any failure,
        /// including a server error.
        /// </summary>
        public static async Task<UserLoginResponse> GetLoginForUser(string username)
        {
            try
            {
                return await new ApiProxy().UserMgr_GetLoginForUserAsync(username).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTasks.GetLoginForUser", e);
                return null;
            }
        }

        /// <summary>
        /// A failure returns 0, which a caller cannot tell apart from a user with no tasks.
        /// </summary>
        public static async Task<int> GetUserTaskCount()
        {
            try
            {
                return await new ApiProxy().UserTasks_TaskCountAsync(GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTasks.GetUserTaskCount", e);
                return 0;
            }
        }

        public static async Task<SwagProxy.UserTask> UpdateUserTask(
            SwagProxy.UserTask userTask,
            Action success = null,
            Action failed = null)
        {
            try
            {
                // Named arguments send the task and division; the server's copy is returned, not
                // the argument.
                var results = await new ApiProxy().UserTasks_PutAsync(
                    userTask: userTask,
                    divisionID: GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                success?.Invoke();

                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTasks.UpdateUserTask", e);
                failed?.Invoke();
                return null;
            }
        }

        public static async Task<bool> DeleteUserTask(int userTaskID, Action success = null, Action failed = null)
        {
            try
            {
                // success runs whenever the call completes, even if the server returns false; only
                // an exception calls failed and gives false.
                var results = await new ApiProxy().UserTasks_DeleteAsync(userTaskID, divisionID: GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                success?.Invoke();

                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTasks.DeleteUserTask", e);
                failed?.Invoke();
                return false;
            }
        }
    }
}
