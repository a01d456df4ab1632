/*
 * Wraps each qualified life event call to the benefits API in a static method that builds a fresh
 * ApiProxy, so calls share no proxy or state and need no order. Each method awaits its proxy call,
 * and any exception is caught, logged through DataContext.SaveException and turned into the
 * fallback value, so nothing is thrown to the caller. The reads cover four lookup lists, one event
 * by id, the event list and an event's files. The update and delete add optional callbacks around
 * the same pattern.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Benefits
{
    /// <summary>
    /// Static wrappers for qualified life event calls. Reads return null on failure, and the update
    /// and delete calls return false.
    /// </summary>
    public class BenefitsLifeEventsTask
    {
        /// <summary>
        /// The four lookup methods differ only in which proxy call they await.
        /// </summary>
        public static async Task<List<EnumWithDescription>> GetBenefitQLEChangeTypes()
        {
            try
            {
                // ConfigureAwait(false) lets the continuation resume off the captured context, so
                // callers touching UI with the result must marshal back themselves.
                return await new ApiProxy().Benefits_GetBenefitQLEChangeTypesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The log key is built with nameof, giving
                // "BenefitsLifeEventsTask.GetBenefitQLEChangeTypes", and stays correct if either
                // name is renamed.
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(GetBenefitQLEChangeTypes), ex);
                return null;
            }
        }

        public static async Task<List<EnumWithDescription>> GetBenefitQLEDocumentTypes()
        {
            try
            {
                return await new ApiProxy().Benefits_GetBenefitQLEDocumentTypesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(GetBenefitQLEDocumentTypes), ex);
                return null;
            }
        }

        public static async Task<List<EnumWithDescription>> GetBenefitQLETypes()
        {
            try
            {
                return await new ApiProxy().Benefits_GetBenefitQLETypesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(GetBenefitQLETypes), ex);
                return null;
            }
        }

        public static async Task<List<EnumWithDescription>> GetBenefitQLERequestStatuses()
        {
            try
            {
                return await new ApiProxy().Benefits_GetBenefitQLERequestStatusesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(GetBenefitQLERequestStatuses), ex);
                return null;
            }
        }

        public static async Task<EmployeeBenefitQualifiedLifeEvent> GetQualifiedLifeEventById(string id)
        {
            try
            {
                // The id is passed through with no check here, so a null or empty id reaches the
                // proxy as is.
                return await new ApiProxy().Benefits_GetQualifiedLifeEventByIdAsync(id).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The id is logged with the exception, so the failing record can be traced.
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(GetQualifiedLifeEventById), ex, new { id });
                return null;
            }
        }

        public static async Task<List<BenefitQualifiedLifeEventPOCO>> GetQualifiedLifeEvents()
        {
            try
            {
                // Returns the POCO list form, while the single-event read returns
                // EmployeeBenefitQualifiedLifeEvent.
                return await new ApiProxy().Benefits_GetQualifiedLifeEventsAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(GetQualifiedLifeEvents), ex);
                return null;
            }
        }

        /// <summary>
        /// success runs only when the call returns without throwing, even if the response is false.
        /// failed runs only on an exception.
        /// </summary>
        public static async Task<bool> UpdateBenefitQualifiedLifeEvents(BenefitQualifiedLifeEventRequest lifeEvent, Action success = null, Action failed = null)
        {
            try
            {
                // The date kind is reset to Unspecified before sending, so serialization does not
                // shift the date by a time-zone offset. This mutates the caller's request object.
                lifeEvent.QualifiedLifeEvent.QleDate = SharedHelper.SetDateTimeKindUnspecified(lifeEvent.QualifiedLifeEvent.QleDate.DateTime);
                var response = await new ApiProxy().Benefits_UpdateBenefitQualifiedLifeEventsAsync(lifeEvent).ConfigureAwait(false);
                // Because of ConfigureAwait(false), success may run on a thread-pool thread rather
                // than the caller's.
                success?.Invoke();
                // The server's own bool is returned unchanged, so true requires both no exception
                // and a true response.
                return response;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(UpdateBenefitQualifiedLifeEvents), ex);
                // If failed itself throws, that exception is not caught and leaves the method
                // instead of the false result.
                failed?.Invoke();
                return false;
            }
        }

        public static async Task<List<QualifiedLifeEventFileResponse>> FetchBenefitQualifiedLifeEventsFiles(string lifeEventId)
        {
            try
            {
                // The files list is fetched by the life event's id, separately from the event
                // record itself.
                return await new ApiProxy().Benefits_GetBenefitQualifiedLifeEventFilesAsync(lifeEventId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(FetchBenefitQualifiedLifeEventsFiles), ex);
                return null;
            }
        }

        /// <summary>
        /// Callback rules match the update: success runs even when the server returns false.
        /// </summary>
        public static async Task<bool> DeleteQualifiedLifeEvent(string lifeEventId, Action success = null, Action failed = null)
        {
            try
            {
                var response = await new ApiProxy().Benefits_DeleteBenefitQualifiedLifeEventAsync(lifeEventId).ConfigureAwait(false);
                // If success throws, the same catch handles it, so failed also runs and false is
                // returned even though the delete request already completed.
                success?.Invoke();
                return response;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(BenefitsLifeEventsTask) + "." + nameof(DeleteQualifiedLifeEvent), ex);
                // Logging happens before failed runs, so the exception is recorded even if the
                // callback throws.
                failed?.Invoke();
                return false;
            }
        }
    }
}
