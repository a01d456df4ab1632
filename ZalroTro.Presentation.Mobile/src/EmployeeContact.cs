/*
 * Holds one contact person for an employee, with address, phones, an emergency flag and a chosen
 * relationship ID, and round-trips it through XML text with a shared static XmlSerializer. The
 * relationships on offer are kept flattened in AvalibleRelationShips as "id|name" pairs joined by
 * commas. GetRelationShipList parses that string into a dictionary, and SetRelationShipList
 * appends dictionary entries to it in the same form.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;



namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeContact
	{
		public int EmployeeID { get; set; }
		public int EmployeeContactID { get; set; }
		public string FirstName { get; set; }
		/// <summary>
		/// XmlSerializer writes a char as its numeric code, so 'J' appears as 74 in the XML.
		/// </summary>
		public char MiddleInitial { get; set; }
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
		public DateTime ModifiedOn { get; set;}
		public int? RelationShipID{ get; set;}
		public string AvalibleRelationShips{ get; set;}


		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeContact));

		public static EmployeeContact GetInstance (string contactString)
		{
			if (string.IsNullOrEmpty (contactString)) {
				return new EmployeeContact ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (contactString);
				return (EmployeeContact)_serializer.Deserialize (stringReader);
			}
		}

		public string Serialize ()
		{
			var stringWriter = new StringWriter ();
			_serializer.Serialize (stringWriter, this);
			return stringWriter.ToString ();
		}


		/// <summary>
		/// Splits on commas, then takes the first two bar-separated pieces of each pair, e.g.
		/// "1|Spouse,2|Child" gives {1: Spouse, 2: Child}. A repeated ID makes Dictionary.Add
		/// throw, as does a pair with no bar or a non-numeric ID. Null or empty text gives an empty
		/// dictionary.
		/// </summary>
		public Dictionary<int,string> GetRelationShipList(){

			var AvalibleRelationShipsList = new Dictionary<int, string> ();

			if (!String.IsNullOrEmpty (this.AvalibleRelationShips)) {
				
				foreach (var relationShip in this.AvalibleRelationShips.Split (',')) {
					AvalibleRelationShipsList.Add (Convert.ToInt32 (relationShip.Split ('|') [0]), relationShip.Split ('|') [1]);
				}

			}

			return AvalibleRelationShipsList;

		}

		/// <summary>
		/// Appends to whatever AvalibleRelationShips already holds, adding a comma first when it is
		/// non-empty, e.g. "1|Spouse" plus {2: Child} gives "1|Spouse,2|Child". Names containing
		/// ',' or '|' will not parse back as the same pairs.
		/// </summary>
		public void SetRelationShipList(Dictionary<int,string> values){

			foreach (KeyValuePair<int,string> k in values) {
				if (!String.IsNullOrEmpty (this.AvalibleRelationShips))
					this.AvalibleRelationShips += ",";

				this.AvalibleRelationShips += k.Key+"|"+k.Value;

			}
				
		}




	}
}
