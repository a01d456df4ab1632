using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// Local row of an employee's emergency contact; the relationship choices are kept both as
    /// "id|name" pairs and as the serialized lookup list of the last sync.
    /// </summary>
    public class EmployeeContactModel
    {
        public int EmployeeID { get; set; }
        public int EmployeeContactID { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string HomePhone { get; set; }
        public string WorkPhone { get; set; }
        public string WorkPhoneExt { get; set; }
        public string MobilePhone { get; set; }
        public bool IsEmergency { get; set; }
        public string Notes { get; set; }
        public DateTime ModifiedOn { get; set; }
        public int? RelationshipID { get; set; }
        public string AvailableRelationship { get; set; }
        public string RelationshipDictionarySerialized { get; set; }

        /// <summary>
        /// Parses AvailableRelationship, e.g. "1|Spouse,2|Child" into {1: "Spouse", 2: "Child"}.
        /// </summary>
        public Dictionary<int, string> GetRelationShipList()
        {
            var list = new Dictionary<int, string>();
            if (!string.IsNullOrEmpty(AvailableRelationship))
            {
                foreach (var relationShip in AvailableRelationship.Split(','))
                {
                    list.Add(Convert.ToInt32(relationShip.Split('|')[0]), relationShip.Split('|')[1]);
                }
            }
            return list;
        }
    }
}
