/*
 * Forwards employee punch and punch-image requests to the server through ApiProxy, one method per
 * endpoint. The four punch methods differ only in the extra fields they send: note, coordinates
 * and a base64 photo. Each passes every argument through in the order it receives it. Every method
 * catches any exception, logs it through DataContext.SaveException under its own class and method
 * name, invokes the failed callback where it has one, and returns null or false. On success it
 * invokes the success callback with the server's response before returning it.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;  // For SwagProxy models
using ZalroTro.Mobile.Shared.InternalApiProxy; // For ApiProxy

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
	public class EmployeePunchTask
	{
		public static async Task<EmployeePunchImageResponse> Image_GetAsync(Guid id)
		{
			try
			{
				// Supervisors scope the image lookup to the selected division; other users pass
				// null.
				return await new ApiProxy().EmployeePunchImage_GetAsync(
					id,
					GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null
				).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(Image_GetAsync)}", ex);
				return null;
			}
		}

		/// <summary>
		/// Returns true only when the server call completes without throwing; the stream is handed
		/// to ApiProxy as is.
		/// </summary>
		public static async Task<bool> SaveToJpeg(string image, System.IO.Stream output)
		{
			try
			{
				await new ApiProxy().EmployeePunch_SaveToJpegAsync(image, output).ConfigureAwait(false);
				return true;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(SaveToJpeg)}", ex);
			}

			return false;
		}

		/// <summary>
		/// The server's reply string is the result; null means the call threw and was logged.
		/// </summary>
		public static async Task<string> PunchWithNote(
			string clockSerialNumber,
			string userID,
			DateTime punchTime,
			int punchType,
			string? costCenter1,
			string? costCenter2,
			string? costCenter3,
			string? costCenter4,
			string? costCenter5,
			string? job,
			string? task,
			string? quantiy,
			int entryType,
			string? details,
			string note,
			Action<string>? success = null,
			Action? failed = null)
		{
			try
			{
				// These punch and clock-message awaits have no ConfigureAwait(false), unlike the
				// other calls in these tasks, so the continuation and the success callback resume
				// on the captured synchronization context when there is one.
				var response = await new ApiProxy().EmployeePunch_PunchWithNoteAsync(
					clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note
				);
				success?.Invoke(response);
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(PunchWithNote)}", ex);
				failed?.Invoke();
				return null;
			}
		}

		public static async Task<string> PunchWithNoteAndCoordinates(
			string clockSerialNumber,
			string userID,
			DateTime punchTime,
			int punchType,
			string? costCenter1,
			string? costCenter2,
			string? costCenter3,
			string? costCenter4,
			string? costCenter5,
			string? job,
			string? task,
			string? quantiy,
			int entryType,
			string? details,
			string note,
			string? coordinates,
			Action<string>? success = null,
			Action? failed = null)
		{
			try
			{
				// Same as PunchWithNote with coordinates appended after note.
				var response = await new ApiProxy().EmployeePunch_PunchWithNoteAndCoordinatesAsync(
					clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note, coordinates
				);
				success?.Invoke(response);
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(PunchWithNoteAndCoordinates)}", ex);
				failed?.Invoke();
				return null;
			}
		}

		public static async Task<string> PunchWithNoteAndCoordinatesAndPhoto(
			string clockSerialNumber,
			string userID,
			DateTime punchTime,
			int punchType,
			string? costCenter1,
			string? costCenter2,
			string? costCenter3,
			string? costCenter4,
			string? costCenter5,
			string? job,
			string? task,
			string? quantiy,
			int entryType,
			string? details,
			string note,
			string? coordinates,
			string base64Photo,
			Action<string>? success = null,
			Action? failed = null)
		{
			try
			{
				// Coordinates and base64Photo follow note, in that order, matching the proxy
				// method's parameter list.
				var response = await new ApiProxy().EmployeePunch_PunchWithNoteAndCoordinatesAndPhotoAsync(
					clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note, coordinates, base64Photo
				);
				success?.Invoke(response);
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(PunchWithNoteAndCoordinatesAndPhoto)}", ex);
				failed?.Invoke();
				return null;
			}
		}

		public static async Task<string> PunchWithNoteAndPhoto(
			string clockSerialNumber,
			string userID,
			DateTime punchTime,
			int punchType,
			string? costCenter1,
			string? costCenter2,
			string? costCenter3,
			string? costCenter4,
			string? costCenter5,
			string? job,
			string? task,
			string? quantiy,
			int entryType,
			string? details,
			string note,
			string base64Photo,
			Action<string>? success = null,
			Action? failed = null)
		{
			try
			{
				// Same as PunchWithNoteAndCoordinatesAndPhoto without coordinates; base64Photo
				// follows note directly.
				var response = await new ApiProxy().EmployeePunch_PunchWithNoteAndPhotoAsync(
					clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note, base64Photo
				);
				success?.Invoke(response);
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(PunchWithNoteAndPhoto)}", ex);
				failed?.Invoke();
				return null;
			}
		}

		public static async Task<TupleOfBooleanAndStringAndString> GetEmployeeClockInMessage(
			Action<TupleOfBooleanAndStringAndString>? success = null,
			Action? failed = null)
		{
			try
			{
				// The response is a tuple of a boolean and two strings, handed unchanged to the
				// success callback.
				var response = await new ApiProxy().EmployeeClock_GetEmployeeClockInMessageAsync();
				success?.Invoke(response);
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePunchTask)}.{nameof(GetEmployeeClockInMessage)}", ex);
				failed?.Invoke();
				return null;
			}
		}
	}
}
