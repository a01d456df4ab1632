using System;

namespace ZalroTro.Mobile.Shared.Services
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// A plain object of the exception (type, message, stack trace, inner exceptions) that
        /// Json.NET writes without the exception's serialization quirks.
        /// </summary>
        public static object GetSerialEx(this Exception ex)
        {
            if (ex == null) return null;
            return new
            {
                Type = ex.GetType().FullName,
                ex.Message,
                ex.StackTrace,
                Inner = ex.InnerException.GetSerialEx()
            };
        }
    }
}
