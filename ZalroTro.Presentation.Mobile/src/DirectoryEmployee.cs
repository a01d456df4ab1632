/*
 * Holds an employee's directory entry: ID, name, clock number, modification time and profile
 * picture bytes.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
	public class DirectoryEmployee
	{
		public int EmployeeID{ get; set; }
		public string Name { get; set; }
		public string ClockNumber{ get; set; }		
		public DateTime ModifiedOn { get; set; }
		public byte[] ProfilePicture { get; set; }
	}
}
