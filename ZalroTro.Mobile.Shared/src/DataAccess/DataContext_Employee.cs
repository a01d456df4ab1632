/*
 * Converts employee contact records between EmployeeContact and EmployeeContactModel in both
 * directions, copying fields one by one into a new object. Both methods are static and keep no
 * state, so they can be called in any order.
 */
using SQLite;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        /// <summary>
        /// A null contact gives a null model, so callers must check the result before using it.
        /// </summary>
        public static EmployeeContactModel ContactToModel(EmployeeContact contact)
        {
            if (contact == null) return null;

            // MiddleInitial is the one field converted rather than copied: ToString turns the
            // contact's value into the string the model holds.
            var model = new EmployeeContactModel()
            {
                Address1 = contact.Address1,
                Address2 = contact.Address2,
                AvailableRelationship = contact.AvalibleRelationShips,
                City = contact.City,
                Email = contact.Email,
                EmployeeContactID = contact.EmployeeContactID,
                EmployeeID = contact.EmployeeID,
                FirstName = contact.FirstName,
                HomePhone = contact.HomePhone,
                IsEmergency = contact.IsEmergency,
                LastName = contact.LastName,
                MiddleInitial = contact.MiddleInitial.ToString(),
                MobilePhone = contact.MobilePhone,
                ModifiedOn = contact.ModifiedOn,
                Notes = contact.Notes,
                RelationshipID = contact.RelationShipID,
                State = contact.State,
                WorkPhone = contact.WorkPhone,
                WorkPhoneExt = contact.WorkPhoneExt,
                Zip = contact.Zip
            };
            return model;
        }
        /// <summary>
        /// The model's properties are read directly, so the model must not be null.
        /// </summary>
        public static EmployeeContact ModelToContact(EmployeeContactModel model)
        {
            // Property names are spelled differently on the two sides (AvalibleRelationShips and
            // RelationShipID against AvailableRelationship and RelationshipID), so each pair is
            // mapped by hand.
            var contact = new EmployeeContact()
            {
                Address1 = model.Address1,
                Address2 = model.Address2,
                AvalibleRelationShips = model.AvailableRelationship,
                City = model.City,
                Email = model.Email,
                EmployeeContactID = model.EmployeeContactID,
                EmployeeID = model.EmployeeID,
                FirstName = model.FirstName,
                HomePhone = model.HomePhone,
                IsEmergency = model.IsEmergency,
                LastName = model.LastName,
                MobilePhone = model.MobilePhone,
                ModifiedOn = model.ModifiedOn,
                Notes = model.Notes,
                RelationShipID = model.RelationshipID,
                State = model.State,
                WorkPhone = model.WorkPhone,
                WorkPhoneExt = model.WorkPhoneExt,
                Zip = model.Zip
            };
            return contact;
        }
    }
}
