/*
 * Fetches dashboard announcements and their count through the internal API proxy, building a new
 * proxy for each call. Both methods log failures with DataContext.SaveException instead of
 * throwing, so callers get null for the list or 0 for the count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
	public static class AnnouncementsTask
	{
		public static async System.Threading.Tasks.Task<List<LookupEntity>> GetAnnouncements()
		{
			List<LookupEntity> results = null;
			
			try
			{
				var proxy = new Shared.InternalApiProxy.ApiProxy();

				// ConfigureAwait(false) lets the rest of the method resume on a pool thread
				// instead of the caller's context.
				results = await proxy.DashboardAnnouncement_GetAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				DataContext.SaveException("AnnouncementsTask.GetAnnouncements", e);
			}
			return results;
		}

		public static async Task<int> GetAnnouncementCount()
		{
			int results = 0;
			try
			{
				var proxy = new Shared.InternalApiProxy.ApiProxy();
				results = await proxy.DashboardAnnouncement_AnnouncementCountAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				DataContext.SaveException("AnnouncementsTask.GetAnnouncements", e);
			}
			return results;
		}
	}
}
