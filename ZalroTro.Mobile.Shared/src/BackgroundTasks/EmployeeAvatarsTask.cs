/*
 * Turns employee ids into avatar records. It prefers employee directory entries already stored on
 * the device, and goes to the server only when none of the ids match locally or the caller forces
 * a refresh. Server requests are sent in batches of at most 100 ids, and their results are
 * appended to whatever the local pass produced. Any exception is logged through
 * DataContext.SaveException and the list gathered up to that point is returned, so callers get a
 * list, possibly empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
	public static class EmployeeAvatarsTask
	{
		public static async Task<List<EmployeeAvatar>> GetEmployeeAvatarList(List<int> employeeIds, bool forceRefresh = false)
		{
			var avatarList = new List<EmployeeAvatar>();

			try
			{
				var localDirectories = DataContext.GetEmployeeDirectoryList();
				if (localDirectories.Any())
				{
					var filteredDirectories = new List<EmployeeDirectory>();
					foreach (var employeeDirectory in localDirectories)
					{
						// Keeps only directory entries whose EmployeeID was requested, and skips
						// an entry already in the filtered list by the type's own equality.
						if (employeeIds.Contains(employeeDirectory.EmployeeID) && !filteredDirectories.Contains(employeeDirectory))
						{
							filteredDirectories.Add(employeeDirectory);
						}
					}

					if (filteredDirectories.Any())
					{
						foreach (var directory in filteredDirectories)
						{
							avatarList.Add(EmployeeDirectoryToAvatar(directory));
						}
					}
				}

				// With forceRefresh the server results are added after the local matches, not in
				// place of them.
				if (!avatarList.Any() || forceRefresh)
				{
					var splitIdChunks = SplitList(employeeIds);

					foreach (var list in splitIdChunks)
					{
						var avatars = await FetchEmployeeAvatarsAsync(list).ConfigureAwait(false);
						avatarList.AddRange(avatars);
					}
				}
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeAvatarsTask)}.{nameof(GetEmployeeAvatarList)}", ex);
			}

			return avatarList;
		}

		private static List<List<int>> SplitList(List<int> largeIntList)
		{
			var result = new List<List<int>>();
			var chunkSize = 100;

			// For 250 ids this yields ranges 0-99, 100-199 and 200-249, with Math.Min trimming the
			// last chunk to 50. An empty list yields no chunks and so no server call.
			for (var i = 0; i < largeIntList.Count; i += chunkSize)
			{
				result.Add(largeIntList.GetRange(i, Math.Min(chunkSize, largeIntList.Count - i)));
			}

			return result;
		}

		public static List<EmployeeAvatar> EmployeeDirectoriesToAvatars(List<EmployeeDirectory> employeeDirectories)
		{
			var avatarList = new List<EmployeeAvatar>();
			foreach (var employeeDirectory in employeeDirectories)
			{
				avatarList.Add(EmployeeDirectoryToAvatar(employeeDirectory));
			}
			return avatarList;
		}

		public static EmployeeAvatar EmployeeDirectoryToAvatar(EmployeeDirectory? directory)
		{
			if (directory != null)
			{
				return new EmployeeAvatar
				{
					EmployeeID = directory.EmployeeID,
					FirstName = directory.FirstName,
					LastName = directory.LastName,
					Avatar = directory.Image
				};
			}
			// A null directory gives an avatar with every field left at its default.
			return new EmployeeAvatar();
		}

		private static async Task<List<EmployeeAvatar>> FetchEmployeeAvatarsAsync(List<int> employeeIds)
		{
			try
			{
				return await new ApiProxy().EmployeeAvatar_GetAvatarForEmployeesAsync(employeeIds).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeAvatarsTask)}.{nameof(FetchEmployeeAvatarsAsync)}", ex);
			}
			return null;
		}
	}
}
