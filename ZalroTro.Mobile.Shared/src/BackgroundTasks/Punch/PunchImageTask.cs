/*
 * Fetches the image stored for a punch, sending the selected division only for supervisors.
 */
using ZalroTro.Mobile.Shared.InternalApiProxy;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Punch
{
    public class PunchImageTask
    {
        public static async Task<byte[]> GetPunchImage (Guid punchID)
        {
            try
            {
                var punchImageBytes = await new ApiProxy().SVAPunch_GetPunchImageAsync(punchID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                return punchImageBytes;
            }
            catch (Exception e)
            {
                ZalroTro.Mobile.Shared.DataAccess.DataContext.SaveException(nameof(PunchImageTask) + "." + nameof(GetPunchImage), e);
            }

            // Failures are logged and return an empty array, not null, so callers see a length of
            // zero.
            return new byte[0];
        }
    }
}
