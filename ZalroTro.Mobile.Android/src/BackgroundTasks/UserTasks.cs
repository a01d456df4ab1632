/*
 * Wraps internal API proxy calls for system tasks and user tasks so that callers get a plain
 * result instead of an exception. Each method creates its own ApiProxy and awaits one call with
 * ConfigureAwait(false), so any code after the await may continue off the caller's thread. On any
 * exception it logs through DataContext.SaveException with a method-qualified name and returns a
 * default value: null for the lookups and the update, false for the delete, and zero for the
 * count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public static class UserTasks
    {
        public static async Task<List<SystemTaskTodo>> GetSystemTasks()
        {
            List<SystemTaskTodo> results = null;

            try
            {
                var svc = new ApiProxy();
                results = await svc.SystemTask_GetAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(UserTasks) + "." + nameof(GetSystemTasks), e);
            }

            return results;
        }

        public static async Task<UserTask> GetUserTask(int userTaskID)
        {
            UserTask results = null;

            try
            {
                var svc = new ApiProxy();
                results = await svc.UserTasks_GetAsync(userTaskID).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(UserTasks) + "." + nameof(GetUserTask), e);
            }

            return results;
        }

        /// <summary>
        /// Both callbacks run inside the try block. If success throws, that exception is logged and
        /// failed is also invoked. Neither action is null-checked here, unlike in UpdateUserTask,
        /// so a null success is caught as an error and a null failed then escapes to the caller.
        /// </summary>
        public static async Task<bool> DeleteTasks(int userTaskID, Action success, Action failed)
        {
            bool results = false;

            try
            {
                var svc = new ApiProxy();
                results = await svc.UserTasks_DeleteAsync(userTaskID).ConfigureAwait(false);

                success.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(UserTasks) + "." + nameof(DeleteTasks), e);

                failed.Invoke();
            }

            return results;
        }

        /// <summary>
        /// Either callback may be null because both are invoked with ?.Invoke(). When the put
        /// throws, the returned task stays null.
        /// </summary>
        public static async Task<UserTask> UpdateUserTask(UserTask userTask, Action success, Action failed)
        {
            UserTask results = null;

            try
            {
                var svc = new ApiProxy();
                results = await svc.UserTasks_PutAsync(userTask).ConfigureAwait(false);

                success?.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(UserTasks) + "." + nameof(UpdateUserTask), e);

                failed?.Invoke();
            }

            return results;
        }

        /// <summary>
        /// Zero is returned both for a real count of zero and for a failed call, so a caller cannot
        /// tell the two apart from the value alone.
        /// </summary>
        public static async Task<int> GetTaskCount()
        {
            int results = 0;

            try
            {
                var svc = new ApiProxy();
                results = await svc.UserTasks_TaskCountAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(UserTasks) + "." + nameof(GetTaskCount), e);
            }

            return results;
        }
    }

}
