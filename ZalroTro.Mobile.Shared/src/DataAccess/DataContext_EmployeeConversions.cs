/*
 * Converts employee records between the web-service proxy types under SwagProxy and the app's
 * local mobile models, in both directions, and refreshes the local emergency-contact table from a
 * service response. Each single-item converter builds a new target with an object initializer and
 * copies fields one by one, renaming where the two sides spell a field differently; most of them
 * return null for a null source. The list converters loop over their input and call the matching
 * single-item converter, so where that converter maps null to null, a null element stays a null
 * element in the output. SVRefreshEmployeeContactTable converts contacts through
 * SwagToMobileContact and then replaces the stored table. The directory converters that take a
 * service Employee or InternalEmployee read an already-stored picture through
 * GetEmployeeFromDirectory, so their result depends on the local database as well as on their
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using SQLite;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        /// <summary>
        /// Converts each dependent through SwagToMobileEmployeeDependent in input order; a null
        /// list yields an empty list, never null, so callers can enumerate the result without a
        /// check.
        /// </summary>
        public static List<EmployeeDependent> SwagToMobileEmployeeDependentList(List<SwagProxy.EmployeeDependent> employees)
        {
            List<EmployeeDependent> emplList = new List<EmployeeDependent>();
            if (employees != null)
            {
                foreach (var empl in employees)
                {
                    emplList.Add(SwagToMobileEmployeeDependent(empl));
                }
            }
            return emplList;
        }

        /// <summary>
        /// Same null rule as the other list converters: a null list gives an empty list, and each
        /// element goes through MobileToSwagEmployee, so a null element stays in the list as a null
        /// entry.
        /// </summary>
        public static List<SwagProxy.Employee> MobileToSwagEmployeeList(List<Employee> employees)
        {
            List<SwagProxy.Employee> emplList = new List<SwagProxy.Employee>();
            if (employees != null)
            {
                foreach (var empl in employees)
                {
                    emplList.Add(MobileToSwagEmployee(empl));
                }
            }
            return emplList;
        }

        /// <summary>
        /// Copies only five fields; the mobile EmployeeNumer feeds EmployeeNumber and Name feeds
        /// FirstLast, and every other property of the proxy Employee is left at its default.
        /// SwagToMobileEmployee maps the same five fields back.
        /// </summary>
        public static SwagProxy.Employee MobileToSwagEmployee(Employee employee)
        {
            if (employee == null) return null;
            return new SwagProxy.Employee()
            {
                CostCenter1 = employee.CostCenter1,
                EmployeeID = employee.EmployeeID,
                EmployeeNumber = employee.EmployeeNumer,
                Job = employee.Job,
                FirstLast = employee.Name,

            };
        }

        /// <summary>
        /// A null list gives an empty list; elements go through SwagToMobileEmployee, which turns a
        /// null entry into a null entry.
        /// </summary>
        public static List<Employee> SwagToMobileEmployeeList(List<SwagProxy.Employee> employees)
        {
            List<Employee> emplList = new List<Employee>();
            if (employees != null)
            {
                foreach (var empl in employees)
                {
                    emplList.Add(SwagToMobileEmployee(empl));
                }
            }
            return emplList;
        }

        /// <summary>
        /// Reverse of MobileToSwagEmployee: FirstLast becomes Name and EmployeeNumber becomes
        /// EmployeeNumer. Any other data on the proxy object, such as addresses or phones, is
        /// dropped.
        /// </summary>
        public static Employee SwagToMobileEmployee(SwagProxy.Employee employee)
        {
            if (employee == null) return null;
            return new Employee()
            {
                CostCenter1 = employee.CostCenter1,
                EmployeeID = employee.EmployeeID,
                EmployeeNumer = employee.EmployeeNumber,
                Job = employee.Job,
                Name = employee.FirstLast
            };
        }

        /// <summary>
        /// Replaces the whole local contact table with the contacts in the service response and
        /// records lastUpdated for the EmployeeContact module. All conversion happens before the
        /// connection is opened, so an exception while converting leaves the stored table as it
        /// was.
        /// </summary>
        public static void SVRefreshEmployeeContactTable(SwagProxy.EmployeeEmergencyContactGetResponse result, DateTime lastUpdated)
        {
            List<EmployeeContactModel> employeeContacts = new List<EmployeeContactModel>();
            // When result or its EmergencyContacts list is null, the list stays empty and the
            // steps below still run: the table is emptied and the module timestamp still advances.
            if (result != null && result.EmergencyContacts != null)
            {
                foreach (var ec in result.EmergencyContacts)
                {
                    // The response's single Relationships list is passed with every contact, so
                    // each stored row carries its own serialized copy of the same lookup list.
                    EmployeeContactModel savedEmployeeContact = SwagToMobileContact(ec, result.Relationships);
                    employeeContacts.Add(savedEmployeeContact);
                }
            }
            // A new DataContext is created only to obtain a connection; the using block disposes
            // that connection when the refresh ends, also when a database call throws.
            DataContext dataContext = new DataContext();
            using (var db = dataContext.GetDataContextConnection())
            {
                // Deleting before inserting makes the table hold exactly the contacts from this
                // response; contacts no longer present in the response would otherwise stay in
                // local storage.
                db.DeleteAll<EmployeeContactModel>();
                // The second argument asks the SQLite library to run all the inserts inside one
                // transaction.
                db.InsertAll(employeeContacts, true);
                // Runs while the connection is still open and after the rows are in; the stored
                // time is the caller's lastUpdated, not the current clock.
                DataContext.UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeContact, lastUpdated);
            }
        }

        
        /// <summary>
        /// A null relationships list leaves RelationshipDictionarySerialized null, so readers fall
        /// back to the contact's own AvailableRelationship pairs.
        /// </summary>
        public static EmployeeContactModel SwagToMobileContact(SwagProxy.EmployeeContact contact, List<SwagProxy.LookupEntity2> relationships)
        {
            // Expects a non-null contact: there is no null guard here, so a null contact fails on
            // the first property read. The service spellings AvalibleRelationShips and
            // RelationShipID become AvailableRelationship and RelationshipID on the model.
            return new EmployeeContactModel()
            {
                Address1 = contact.Address1,
                Address2 = contact.Address2,
                AvailableRelationship = contact.AvalibleRelationShips,
                City = contact.City,
                Email = contact.Email,
                EmployeeContactID = contact.EmployeeContactID,
                EmployeeID = contact.EmployeeID,
                FirstName = contact.FirstName,
                LastName = contact.LastName,
                MiddleInitial = contact.MiddleInitial,
                HomePhone = contact.HomePhone,
                IsEmergency = contact.IsEmergency,
                MobilePhone = contact.MobilePhone,
                ModifiedOn = contact.ModifiedOn,
                Notes = contact.Notes,
                RelationshipID = contact.RelationShipID,
                State = contact.State,
                WorkPhone = contact.WorkPhone,
                WorkPhoneExt = contact.WorkPhoneExt,
                Zip = contact.Zip,

                RelationshipDictionarySerialized = relationships == null ? null : JsonConvert.SerializeObject(relationships)
            };
        }

        /// <summary>
        /// Builds a service contact from the presentation-layer contact; like SwagToMobileContact
        /// it has no null guard, so the argument must not be null. MiddleInitial is turned into a
        /// string with ToString, while AvalibleRelationShips and RelationShipID keep the service
        /// spelling on both sides.
        /// </summary>
        public static SwagProxy.EmployeeContact MobileToSwagContact(Presentation.Mobile.EmployeeContact contact)
        {

            return new SwagProxy.EmployeeContact()
            {
                Address1 = contact.Address1,
                Address2 = contact.Address2,
                AvalibleRelationShips = contact.AvalibleRelationShips,
                City = contact.City,
                Email = contact.Email,
                EmployeeContactID = contact.EmployeeContactID,
                EmployeeID = contact.EmployeeID,
                FirstName = contact.FirstName,
                LastName = contact.LastName,
                MiddleInitial = contact.MiddleInitial.ToString(),
                HomePhone = contact.HomePhone,
                IsEmergency = contact.IsEmergency,
                MobilePhone = contact.MobilePhone,
                ModifiedOn = contact.ModifiedOn,
                Notes = contact.Notes,
                RelationShipID = contact.RelationShipID,
                State = contact.State,
                WorkPhone = contact.WorkPhone,
                WorkPhoneExt = contact.WorkPhoneExt,
                Zip = contact.Zip
            };
        }

        /// <summary>
        /// Maps a stored dependent model to the service type; the only rename is SSN to Ssn, and
        /// null gives null. SwagToMobileEmployeeDependentModel performs the reverse mapping.
        /// </summary>
        public static SwagProxy.EmployeeDependent MobileToSwagEmployeeDependentModel(EmployeeDependentModel model)
        {
            if (model == null) return null;

            return new SwagProxy.EmployeeDependent()
            {
                Address1 = model.Address1,
                Address2 = model.Address2,
                City = model.City,
                DateOfBirth = model.DateOfBirth,
                Email = model.Email,
                EmployeeDependedID = model.EmployeeDependedID,
                EmployeeID = model.EmployeeID,
                FirstName = model.FirstName,
                Gender = model.Gender,
                LastName = model.LastName,
                MiddleInitial = model.MiddleInitial,
                ModifiedOn = model.ModifiedOn,
                Phone = model.Phone,
                Relationship = model.Relationship,
                Ssn = model.SSN,
                State = model.State,
                Zip = model.Zip
            };
        }
        /// <summary>
        /// Builds a directory entry from a service InternalEmployee. The picture does not come from
        /// the service object: it is taken from the locally stored directory entry with the same
        /// EmployeeID, found through GetEmployeeFromDirectory. EeTaxType becomes EETaxType, and
        /// ClokNumber keeps its spelling on both sides.
        /// </summary>
        public static EmployeeDirectory SwagToMobileInternalEmployee(SwagProxy.InternalEmployee emp)
        {
            if (emp == null) return null;
            // If the lookup returns null, a temporary EmployeeDirectory holding an empty byte
            // array supplies the Image, so the result gets an empty array instead of null; the
            // SwagToMobileEmployeeDirectory overload that takes a service Employee leaves Image
            // null in the same case.
            EmployeeDirectory emd = new EmployeeDirectory
            {
                Address1 = emp.Address1,
                Address2 = emp.Address2,
                City = emp.City,
                ClockStatus = emp.ClockStatus,
                ClokNumber = emp.ClokNumber,
                CostCenter1 = emp.CostCenter1,
                EETaxType = emp.EeTaxType,
                EmployeeNumber = emp.EmployeeNumber,
                EmployeeID = emp.EmployeeID,
                FirstName =  emp.FirstName,
                Gender = emp.Gender,

                Image = (GetEmployeeFromDirectory(emp.EmployeeID) ?? new EmployeeDirectory() { Image = new byte[] {} }).Image,

                Job = emp.Job,
                JobTitle = emp.JobTitle,
                LastName = emp.LastName,
                MobilePhone = emp.MobilePhone,
                Name = emp.Name,
                PayMethod = emp.PayMethod,
                PayType = emp.PayType,
                PersonalEmail = emp.PersonalEmail,
                Phone = emp.Phone,
                State = emp.State,
                TaxLocation = emp.TaxLocation,
                UseNewW4 = emp.UseNewW4,
                WorkEmail = emp.WorkEmail,
                WorkPhone = emp.WorkPhone,
                WorkPhoneExt = emp.WorkPhoneExt,
                Zip = emp.Zip
            };
            return emd;
        }

        /// <summary>
        /// Unlike the other list converters, a null list returns null rather than an empty list, so
        /// callers must check the result. Each element triggers its own directory lookup for the
        /// image.
        /// </summary>
        public static List<EmployeeDirectory> SwagToMobileInternalEmployeeList(List<SwagProxy.InternalEmployee> emp)
        {
            if (emp == null) return null;

            List<EmployeeDirectory> emdList = new List<EmployeeDirectory>();
            foreach (var e in emp)
                emdList.Add(SwagToMobileInternalEmployee(e));

            return emdList;
        }

        /// <summary>
        /// Reverse of MobileToSwagEmployeeDependentModel: Ssn becomes SSN, every other field is
        /// copied under the same name, and null gives null.
        /// </summary>
        public static EmployeeDependentModel SwagToMobileEmployeeDependentModel(SwagProxy.EmployeeDependent obj)
        {
            if (obj == null) return null;

            return new EmployeeDependentModel()
            {
                Address1 = obj.Address1,
                Address2 = obj.Address2,
                City = obj.City,
                DateOfBirth = obj.DateOfBirth,
                Email = obj.Email,
                EmployeeDependedID = obj.EmployeeDependedID,
                EmployeeID = obj.EmployeeID,
                FirstName = obj.FirstName,
                Gender = obj.Gender,
                LastName = obj.LastName,
                MiddleInitial = obj.MiddleInitial,
                ModifiedOn = obj.ModifiedOn,
                Phone = obj.Phone,
                Relationship = obj.Relationship,
                SSN = obj.Ssn,
                State = obj.State,
                Zip = obj.Zip
            };
        }
        #region Employee
        
        /// <summary>
        /// Turns a service directory record into a service Employee, renaming ClokNumber to
        /// ClockNumber, WorkEmail to Email, Name to LastFirst and Zip to ZipCode. The directory
        /// Image has no counterpart in the target and is dropped. EmployeetoEmployeeDirectory maps
        /// these fields back.
        /// </summary>
        public static SwagProxy.Employee EmployeeDirectorytoEmployee(SwagProxy.EmployeeDirectory e)
        {
            if (e == null) return null;
            return new SwagProxy.Employee()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                ClockNumber = e.ClokNumber,
                CostCenter1 = e.CostCenter1,
                EeTaxType = e.EeTaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                Email = e.WorkEmail,
                WorkPhoneExt = e.WorkPhoneExt,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job  = e.Job,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                LastFirst = e.Name,
                ZipCode = e.Zip,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                UseNewW4 = e.UseNewW4,
                WorkPhone = e.WorkPhone
            };


        }

        /// <summary>
        /// Same field mapping as the overload above, but read from the local directory model, whose
        /// tax type is spelled EETaxType. Name again goes to LastFirst, whereas
        /// MobileToSwagEmployeeDirectoryEmployee writes the same value to FirstLast, so code
        /// reading the result must use the property that matches the converter it called.
        /// </summary>
        public static  SwagProxy.Employee EmployeeDirectorytoEmployee(EmployeeDirectory e)
        {
            if (e == null) return null;
            return new SwagProxy.Employee()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                ClockNumber = e.ClokNumber,
                CostCenter1 = e.CostCenter1,
                EeTaxType = e.EETaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                Email = e.WorkEmail,
                WorkPhoneExt = e.WorkPhoneExt,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                LastFirst = e.Name,
                ZipCode = e.Zip,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                UseNewW4 = e.UseNewW4,
                WorkPhone = e.WorkPhone
            };


        }

        /// <summary>
        /// Inverse of EmployeeDirectorytoEmployee: ClockNumber becomes ClokNumber, Email becomes
        /// WorkEmail, LastFirst becomes Name and ZipCode becomes Zip. No Image is set on the
        /// returned directory record.
        /// </summary>
        public static SwagProxy.EmployeeDirectory EmployeetoEmployeeDirectory(SwagProxy.Employee e) 
        {
            if (e == null) return null;
            return new SwagProxy.EmployeeDirectory()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                ClokNumber = e.ClockNumber,
                CostCenter1 = e.CostCenter1,
                EeTaxType = e.EeTaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                WorkEmail = e.Email,
                WorkPhoneExt = e.WorkPhoneExt,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                Name = e.LastFirst,
                Zip = e.ZipCode,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                UseNewW4 = e.UseNewW4,
                WorkPhone = e.WorkPhone

            };
        }

        /// <summary>
        /// Same field mapping as EmployeeDirectorytoEmployee, fed from an InternalEmployee: Name
        /// becomes LastFirst and Zip becomes ZipCode. Unlike SwagToMobileInternalEmployee, it makes
        /// no local image lookup.
        /// </summary>
        public static SwagProxy.Employee InternalEmployeetoEmployee(SwagProxy.InternalEmployee e)
        {
            if (e == null) return null;
            return new SwagProxy.Employee()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                ClockNumber = e.ClokNumber,
                CostCenter1 = e.CostCenter1,
                EeTaxType = e.EeTaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                Email = e.WorkEmail,
                WorkPhoneExt = e.WorkPhoneExt,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                LastFirst = e.Name,
                ZipCode = e.Zip,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                UseNewW4 = e.UseNewW4,
                WorkPhone = e.WorkPhone

            };
        }


        #endregion

        #region EmployeeContact

        /// <summary>
        /// Maps a service contact to the mobile contact and reduces the string middle initial to
        /// one character: null gives ' ', "JR" gives 'J', and an empty string gives the default
        /// char '\0' because FirstOrDefault finds no element in the empty array.
        /// </summary>
        public static EmployeeContact SwagToMobileEmployeeContact(SwagProxy.EmployeeContact e)
        {
            if (e == null) return null;
            return new EmployeeContact()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                AvalibleRelationShips = e.AvalibleRelationShips,
                City = e.City,
                Email = e.Email,
                EmployeeContactID = e.EmployeeContactID,
                EmployeeID = e.EmployeeID,
                FirstName = e.FirstName,
                IsEmergency = e.IsEmergency,
                WorkPhoneExt = e.WorkPhoneExt,
                HomePhone  = e.HomePhone,
                LastName = e.LastName,
                MiddleInitial = e.MiddleInitial == null? ' ': e.MiddleInitial.ToCharArray().FirstOrDefault(),
                MobilePhone = e.MobilePhone,
                ModifiedOn = e.ModifiedOn,
                Notes = e.Notes,
                RelationShipID = e.RelationShipID,
                State = e.State,
                WorkPhone = e.WorkPhone,
                Zip = e.Zip

            };
        }

        /// <summary>
        /// Reverse of SwagToMobileEmployeeContact; the initial goes back through ToString, so an
        /// initial that was null on the service side comes back as a non-null string after a round
        /// trip.
        /// </summary>
        public static SwagProxy.EmployeeContact MobileToSwagEmployeeContact(EmployeeContact e)
        {
            if (e == null) return null;
            return new SwagProxy.EmployeeContact()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                AvalibleRelationShips = e.AvalibleRelationShips,
                City = e.City,
                Email = e.Email,
                EmployeeContactID = e.EmployeeContactID,
                EmployeeID = e.EmployeeID,
                FirstName = e.FirstName,
                IsEmergency = e.IsEmergency,
                WorkPhoneExt = e.WorkPhoneExt,
                HomePhone = e.HomePhone,
                LastName = e.LastName,
                MiddleInitial = e.MiddleInitial.ToString(),
                MobilePhone = e.MobilePhone,
                ModifiedOn = e.ModifiedOn,
                Notes = e.Notes,
                RelationShipID = e.RelationShipID,
                State = e.State,
                WorkPhone = e.WorkPhone,
                Zip = e.Zip

            };
        }

        /// <summary>
        /// A null list gives an empty list; each element goes through SwagToMobileEmployeeContact,
        /// so null entries stay null.
        /// </summary>
        public static List<EmployeeContact> SwagToMobileEmployeeContactList(List<SwagProxy.EmployeeContact> employee)
        {
            List<EmployeeContact> emplList = new List<EmployeeContact>();
            if (employee != null)
            {
                foreach (var empl in employee)
                {
                    emplList.Add(SwagToMobileEmployeeContact(empl));
                }
            }
            return emplList;
        }

        #endregion

        #region EmployeeDirectory

        /// <summary>
        /// Each element is converted without a supplied image, so every employee causes a
        /// GetEmployeeFromDirectory lookup to reuse the stored picture. A null list yields an empty
        /// list.
        /// </summary>
        public static List<EmployeeDirectory> SwagToMobileEmployeeDirectoryList(List<SwagProxy.Employee> employee)
        {
            List<EmployeeDirectory> emplList = new List<EmployeeDirectory>();
            if (employee != null)
            {
                foreach (var empl in employee)
                {
                    emplList.Add(SwagToMobileEmployeeDirectory(empl));
                }
            }
            return emplList;

        }

        /// <summary>
        /// Image takes the first non-null of the userImage argument or the Image of the stored
        /// directory entry for this EmployeeID, and is null when neither exists. Passing userImage
        /// skips the database lookup because ?? stops evaluating once it has a value. Renames:
        /// Email to WorkEmail, ClockNumber to ClokNumber, FirstLast to Name, ZipCode to Zip,
        /// EeTaxType to EETaxType.
        /// </summary>
        public static EmployeeDirectory SwagToMobileEmployeeDirectory(SwagProxy.Employee e, byte[] userImage = null)
        {
            if (e == null) return null;
            return new EmployeeDirectory()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                EETaxType = e.EeTaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                WorkEmail = e.Email,
                ClokNumber = e.ClockNumber,
                WorkPhoneExt = e.WorkPhoneExt,
                WorkPhone = e.WorkPhone,
                UseNewW4 = e.UseNewW4,
                CostCenter1 = e.CostCenter1,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                Image = userImage ?? GetEmployeeFromDirectory(e.EmployeeID)?.Image ?? null,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                Name = e.FirstLast,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                Zip = e.ZipCode
            };
        }

        /// <summary>
        /// Copies a service directory record field for field, taking Image straight from the
        /// service object; no local lookup is made, so a null service Image stays null.
        /// </summary>
        public static EmployeeDirectory SwagToMobileEmployeeDirectory(SwagProxy.EmployeeDirectory e)
        {
            if (e == null) return null;

            return new EmployeeDirectory()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                EETaxType = e.EeTaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                WorkEmail = e.WorkEmail,
                ClokNumber = e.ClokNumber,
                WorkPhoneExt = e.WorkPhoneExt,
                WorkPhone = e.WorkPhone,
                UseNewW4 = e.UseNewW4,
                CostCenter1 = e.CostCenter1,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                Image = e.Image,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                Name = e.Name,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                Zip = e.Zip
            };
        }

        /// <summary>
        /// Builds a service Employee from the local directory model, writing Name into FirstLast,
        /// where the converters named EmployeeDirectorytoEmployee use LastFirst. Image is not sent.
        /// </summary>
        public static SwagProxy.Employee MobileToSwagEmployeeDirectoryEmployee(EmployeeDirectory e)
        {
            if (e == null) return null;
            return new SwagProxy.Employee()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                EeTaxType = e.EETaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                Email = e.WorkEmail,
                ClockNumber = e.ClokNumber,
                WorkPhoneExt = e.WorkPhoneExt,
                WorkPhone = e.WorkPhone,
                UseNewW4 = e.UseNewW4,
                CostCenter1 = e.CostCenter1,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                FirstLast = e.Name,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                ZipCode = e.Zip
            };
        }

        /// <summary>
        /// Mirror of the SwagToMobileEmployeeDirectory overload that takes a service directory
        /// record, except that Image is not copied, so the service object carries no picture from
        /// this model.
        /// </summary>
        public static SwagProxy.EmployeeDirectory MobileToSwagEmployeeDirectory(EmployeeDirectory e)
        {
            if (e == null) return null;

            return new SwagProxy.EmployeeDirectory()
            {
                Address1 = e.Address1,
                Address2 = e.Address2,
                City = e.City,
                ClockStatus = e.ClockStatus,
                EeTaxType = e.EETaxType,
                EmployeeID = e.EmployeeID,
                EmployeeNumber = e.EmployeeNumber,
                PersonalEmail = e.PersonalEmail,
                WorkEmail = e.WorkEmail,
                ClokNumber = e.ClokNumber,
                WorkPhoneExt = e.WorkPhoneExt,
                WorkPhone = e.WorkPhone,
                UseNewW4 = e.UseNewW4,
                CostCenter1 = e.CostCenter1,
                FirstName = e.FirstName,
                Gender = e.Gender,
                Job = e.Job,
                JobTitle = e.JobTitle,
                LastName = e.LastName,
                MobilePhone = e.MobilePhone,
                Name = e.Name,
                PayMethod = e.PayMethod,
                PayType = e.PayType,
                Phone = e.Phone,
                State = e.State,
                TaxLocation = e.TaxLocation,
                Zip = e.Zip
            };
        }

        #endregion

        #region EmployeeExpense

        /// <summary>
        /// A null list gives an empty list. This overload is chosen when the elements are
        /// SwagProxy.EmployeeExpense; the overload below takes TimeClockEmployeeExpense.
        /// </summary>
        public static List<EmployeeExpense> SwagToMobileEmployeeExpenseList(List<SwagProxy.EmployeeExpense> employeeExpenses)
        {
            List<EmployeeExpense> employeeExpensesList = new List<EmployeeExpense>();
            if (employeeExpenses != null)
            {
                foreach (var employeeExpense in employeeExpenses)
                {
                    employeeExpensesList.Add(SwagToMobileEmployeeExpense(employeeExpense));
                }
            }
            return employeeExpensesList;
        }

        /// <summary>
        /// Field names match on both sides, so nothing is renamed. The LastModifiedDate conditional
        /// keeps null as null and otherwise copies the value, so a missing modification date stays
        /// missing rather than becoming a default date.
        /// </summary>
        public static EmployeeExpense SwagToMobileEmployeeExpense(SwagProxy.EmployeeExpense e)
        {
            if (e == null) return null;
            return new EmployeeExpense()
            {
                Amount = e.Amount,
                Attachment = e.Attachment,
                AttachmentID = e.AttachmentID,
                CostCenter1ID = e.CostCenter1ID,
                CostCenter2ID = e.CostCenter2ID,
                CostCenter3ID = e.CostCenter3ID,
                CostCenter4ID = e.CostCenter4ID,
                CostCenter5ID = e.CostCenter5ID,
                Date = e.Date,
                EmployeeExpenseId = e.EmployeeExpenseId,
                EmployeeId = e.EmployeeId,
                ExpenseTypeId = e.ExpenseTypeId,
                FileExtention = e.FileExtention,
                LastModifiedDate = e.LastModifiedDate == null ? null : new DateTime?(e.LastModifiedDate.Value),
                MerchantName = e.MerchantName,
                Note = e.Note,
                Quantity = e.Quantity,
                Rate = e.Rate,
                Status = e.Status,
                TaskID = e.TaskID,
                JobID = e.JobID,
                ProcessWithDivisionPayrollID = e.ProcessWithDivisionPayrollID
            };
        }

        /// <summary>
        /// Time-clock version of the list converter, chosen by overload resolution on the element
        /// type; a null list gives an empty list.
        /// </summary>
        public static List<EmployeeExpense> SwagToMobileEmployeeExpenseList(List<SwagProxy.TimeClockEmployeeExpense> employeeExpenses)
        {
            List<EmployeeExpense> employeeExpensesList = new List<EmployeeExpense>();
            if (employeeExpenses != null)
            {
                foreach (var employeeExpense in employeeExpenses)
                {
                    employeeExpensesList.Add(SwagToMobileEmployeeExpense(employeeExpense));
                }
            }
            return employeeExpensesList;
        }

        /// <summary>
        /// Maps a time-clock expense with renames: AttachmentFileID to AttachmentID,
        /// TimeClockEmployeeExpenseID to EmployeeExpenseId, TimeClockDivisionTaskID to TaskID, and
        /// ModifiedOn to LastModifiedDate. Attachment, ExpenseTypeId and FileExtention are not set.
        /// Because ModifiedOn is wrapped directly in a DateTime?, LastModifiedDate always has a
        /// value here, unlike the other overload.
        /// </summary>
        public static EmployeeExpense SwagToMobileEmployeeExpense(SwagProxy.TimeClockEmployeeExpense e)
        {
            if (e == null) return null;
            return new EmployeeExpense()
            {
                Amount = e.Amount,
                AttachmentID = e.AttachmentFileID,
                CostCenter1ID = e.CostCenter1ID,
                CostCenter2ID = e.CostCenter2ID,
                CostCenter3ID = e.CostCenter3ID,
                CostCenter4ID = e.CostCenter4ID,
                CostCenter5ID = e.CostCenter5ID,
                Date = e.Date,
                EmployeeExpenseId = e.TimeClockEmployeeExpenseID,
                EmployeeId = e.EmployeeID,
                JobID = e.JobID,
                LastModifiedDate = new DateTime?(e.ModifiedOn),
                MerchantName = e.MerchantName,
                Note = e.Note,
                Quantity = e.Quantity,
                Rate = e.Rate,
                Status = e.Status,
                TaskID = e.TimeClockDivisionTaskID,
                ProcessWithDivisionPayrollID = e.ProcessWithDivisionPayrollID
            };
        }

        /// <summary>
        /// A null list gives an empty list; elements go through MobileToSwagEmployeeExpense, so
        /// null entries stay null.
        /// </summary>
        public static List<SwagProxy.EmployeeExpense> MobileToSwagEmployeeExpenseList(List<EmployeeExpense> employeeExpenses)
        {
            List<SwagProxy.EmployeeExpense> employeeExpensesList = new List<SwagProxy.EmployeeExpense>();
            if (employeeExpenses != null)
            {
                foreach (var employeeExpense in employeeExpenses)
                {
                    employeeExpensesList.Add(MobileToSwagEmployeeExpense(employeeExpense));
                }
            }
            return employeeExpensesList;
        }
        /// <summary>
        /// Reverse of SwagToMobileEmployeeExpense with the same names on both sides and the same
        /// null-preserving copy of LastModifiedDate; null gives null. It targets the general
        /// expense type, not TimeClockEmployeeExpense.
        /// </summary>
        public static SwagProxy.EmployeeExpense MobileToSwagEmployeeExpense(EmployeeExpense e)
        {
            if (e == null) return null;
            return new SwagProxy.EmployeeExpense()
            {
                Amount = e.Amount,
                Attachment = e.Attachment,
                AttachmentID = e.AttachmentID,
                CostCenter1ID = e.CostCenter1ID,
                CostCenter2ID = e.CostCenter2ID,
                CostCenter3ID = e.CostCenter3ID,
                CostCenter4ID = e.CostCenter4ID,
                CostCenter5ID = e.CostCenter5ID,
                Date = e.Date,
                EmployeeExpenseId = e.EmployeeExpenseId,
                EmployeeId = e.EmployeeId,
                ExpenseTypeId = e.ExpenseTypeId,
                FileExtention = e.FileExtention,
                JobID = e.JobID,
                LastModifiedDate = e.LastModifiedDate == null ? null : new DateTime?(e.LastModifiedDate.Value),
                MerchantName = e.MerchantName,
                Note = e.Note,
                Quantity = e.Quantity,
                Rate = e.Rate,
                Status = e.Status,
                TaskID = e.TaskID,
                ProcessWithDivisionPayrollID = e.ProcessWithDivisionPayrollID
            };
        }
        /// <summary>
        /// Converts each local expense through MobileToSwagTimeClockEmployeeExpense in input order;
        /// a null list gives an empty list.
        /// </summary>
        public static List<SwagProxy.TimeClockEmployeeExpense> MobileToSwagTimeClockEmployeeExpenseList(List<EmployeeExpense> employeeExpenses)
        {
            List<SwagProxy.TimeClockEmployeeExpense> employeeExpensesList = new List<SwagProxy.TimeClockEmployeeExpense>();
            if (employeeExpenses != null)
            {
                foreach (var employeeExpense in employeeExpenses)
                {
                    employeeExpensesList.Add(MobileToSwagTimeClockEmployeeExpense(employeeExpense));
                }
            }
            return employeeExpensesList;
        }


        #endregion
    }
}
