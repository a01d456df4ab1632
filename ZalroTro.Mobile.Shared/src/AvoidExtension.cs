/*
 * Runs an async delegate from an async void extension method, awaiting it inside try so any
 * exception, including one thrown before a task exists, goes to SaveException.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Shared
{
	public static class AvoidExtension
	{
		private static CatchLogger logger = new CatchLogger(nameof(AvoidExtension));
		public static async void Avoid(this object o, Func<Task> task)
		{
			try
			{
				await task().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				logger.SaveException(nameof(AvoidExtension), e);
			}
		}
	}
}
