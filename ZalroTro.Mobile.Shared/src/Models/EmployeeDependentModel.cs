/*
 * Holds one dependent's personal and contact details as plain settable properties with no logic,
 * so any checks or formatting belong to the code that fills or reads it.
 */
using System;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// Local row of an employee's dependent; the middle initial is kept as a string.
    /// </summary>
    public class EmployeeDependentModel
    {
        public int EmployeeID { get; set; }
        public int EmployeeDependedID { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string SSN { get; set; }
        /// <summary>
        /// Not nullable, so a row that never sets it reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ModifiedOn { get; set; }
        /// <summary>
        /// Relationship, Gender and DateOfBirth are nullable, so null means no value was given.
        /// </summary>
        public int? Relationship { get; set; }
        public int? Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
    }
}
