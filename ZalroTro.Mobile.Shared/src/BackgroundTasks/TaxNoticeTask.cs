/*
 * Static wrappers over ApiProxy for the tax notice screens: notices, notice types, tax codes,
 * agency lookups, and form upload and download. Each call builds its own ApiProxy, awaits one
 * endpoint with ConfigureAwait(false), and hands back whatever the server returned. The only
 * shared state is GlobalContext, which is read at call time to decide the division. Five of the
 * seven methods send a division; notice types and agency types do not. The calls have no required
 * order, and no results are cached between calls.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    /// <summary>
    /// Tax notice and form calls. Every method logs failures and returns null or a default value in
    /// place of throwing.
    /// </summary>
    public static class TaxNoticeTask
    {
        public static async Task<List<DivisionTaxNotice>> Get()
        {
            // Declared outside the try, so when the call throws, the null set here is what the
            // caller gets back.
            List<DivisionTaxNotice> results = null;
            try
            {
                var api = new ApiProxy();
                // A supervisor's request uses SelectedDivisionId as it stands at this moment.
                // Changing the selection before calling changes which division's notices come
                // back; everyone else sends null.
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                results = await api.TaxNotices_GetAsync(divId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(Get), e);
            }
            return results;
        }

        /// <summary>
        /// The success and failed callbacks are mutually exclusive; a null result can still come
        /// with success.
        /// </summary>
        public static async Task<DivisionTaxNotice> PostTaxNotice(DivisionTaxNotice notice, Action success = null, Action failed = null)
        {
            DivisionTaxNotice results = null;
            try
            {
                var api = new ApiProxy();
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                results = await api.TaxNotices_PostAsync(notice, divId).ConfigureAwait(false);
                // This runs only after the await completes without throwing. It does not look at
                // the returned notice, so the reply's content plays no part in choosing which
                // callback runs.
                success?.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(PostTaxNotice), e);
                failed?.Invoke();
            }
            return results;
        }

        /// <summary>
        /// Notice types and agency types are fetched without a division.
        /// </summary>
        public static async Task<List<Enumish>> GetTaxNoticeType()
        {
            List<Enumish> results = null;
            try
            {
                var api = new ApiProxy();
                results = await api.TaxNoticeType_GetAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(GetTaxNoticeType), e);
            }
            return results;
        }

        public static async Task<List<TaxCode>> GetTaxCodes()
        {
            List<TaxCode> results = null;
            try
            {
                var api = new ApiProxy();
                // Unlike notice types, tax codes follow the same supervisor division rule as the
                // notices themselves.
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                results = await api.TaxCodes_GetAsync(divId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(GetTaxCodes), e);
            }
            return results;
        }

        public static async Task<List<LookupEntity>> GetAgencyTypes()
        {
            List<LookupEntity> results = null;
            try
            {
                var api = new ApiProxy();
                // Agency types are read from the tax type lookup endpoint and are not tied to a
                // division.
                results = await api.TaxTypeLookup_GetAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(GetAgencyTypes), e);
            }
            return results;
        }

        /// <summary>
        /// Returns the form's bytes and name, or null on failure.
        /// </summary>
        public static async Task<TupleOfByteOfAndString> GetFormAsync(Guid fileId)
        {
            TupleOfByteOfAndString results = null;
            try
            {
                var api = new ApiProxy();
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                // The form is fetched by its file ID under the current division. On failure there
                // is no callback, so null is the only signal.
                results = await api.TaxNoticesForm_GetFormAsync(fileId, divId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(GetFormAsync), e);
            }
            return results;
        }

        public static async Task<Guid> PostFormAsync(TupleOfByteOfAndString data)
        {
            // On failure this returns Guid.Empty, so check for it before using the ID.
            var results = new Guid();
            try
            {
                var api = new ApiProxy();
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                // The Guid.Empty from above is replaced only when this await succeeds.
                results = await api.TaxNoticesForm_PostFormAsync(data, divId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Unlike PostTaxNotice, this upload takes no callbacks, so the caller learns of a
                // failure only through the returned value.
                DataContext.SaveException<Exception>(nameof(TaxNoticeTask) + "." + nameof(PostFormAsync), e);
            }
            return results;
        }
    }
}
