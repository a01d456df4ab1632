using System;
using SQLite;


namespace ZalroTro.Mobile.Android.Models
{
    /// <summary>
    /// handle application exceptions
    /// </summary>
    public class AppException
    {
		/// <summary>
		/// Id - Primary key
		/// </summary>
		[PrimaryKey]
        public Guid Id { get; set; }

		/// <summary>
		/// Serialized exception
		/// </summary>
		public String SerializedException { get; set; }

		/// <summary>
		/// Get or set time of exception
		/// </summary>
		public DateTime TimeOfException { get; set; }
    }
}
