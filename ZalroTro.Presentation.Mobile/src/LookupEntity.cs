/*
 * Holds a general code/description item with an id, lookup type, inactive flag, optional extra
 * value and optional group id. The many constructors each set one subset of these. Fields a
 * constructor does not take keep their defaults, so Id is 0, InActive is false, and OtherValue and
 * GroupID are null. Helper stores lists of these items as XML.
 */
namespace ZalroTro.Presentation.Mobile
{
	public class LookupEntity
    {

        /// <summary>
        /// Sets only the code and description. Id and LookupType stay 0.
        /// </summary>
        public LookupEntity(string code, string description)
        {
            this.Code = code;
            this.Description = description;
        }

        public LookupEntity(int id, string code, string description, int lookupType)
        {
            this.Id = id;
            this.Code = code;
            this.Description = description;
            this.LookupType = lookupType;
        }
        public LookupEntity(int id, string code, string description, int lookupType, int? groupID)
        {
            this.Id = id;
            this.Code = code;
            this.Description = description;
            this.LookupType = lookupType;
            this.GroupID= groupID;
        }

        public LookupEntity(int id, string code, string description, int lookupType, string otherValue)
        {
            this.Id = id;
            this.Code = code;
            this.Description = description;
            this.LookupType = lookupType;
            this.OtherValue = otherValue;
        }

        public LookupEntity(string code, string description, bool inActive)
        {
            this.Code = code;
            this.Description = description;
            this.InActive = inActive;
        }

        public LookupEntity(int id, string code, string description, int lookupType, bool inActive)
        {
            this.Id = id;
            this.Code = code;
            this.Description = description;
            this.LookupType = lookupType;
            this.InActive = inActive;
        }

        public LookupEntity(int id, string code, string description, int lookupType, bool inActive, int? groupID)
        {
            this.Id = id;
            this.Code = code;
            this.Description = description;
            this.LookupType = lookupType;
            this.InActive = inActive;
            this.GroupID = groupID;
        }

        public LookupEntity(int id, string code, string description, int lookupType, string otherValue, bool inActive)
        {
            this.Id = id;
            this.Code = code;
            this.Description = description;
            this.LookupType = lookupType;
            this.OtherValue = otherValue;
            this.InActive = inActive;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create items when reading an
        /// XML list, and Helper.DeSerializLookupEntityList reads lists of this type.
        /// </summary>
        public LookupEntity()
        {
           
        }

        public string Code { get; set; }

        public string Description { get; set; }

        public int Id { get; set; }

        public bool InActive { get; set; }

        public int LookupType { get; set; }

        public string OtherValue { get; set; }

        /// <summary>
        /// Nullable, so an item with no group keeps null here instead of 0.
        /// </summary>
        public int? GroupID { get; set; }
    }
}
