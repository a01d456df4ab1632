/*
 * Drives the app through AppHost as one employee account. Each test starts a fresh host on the
 * server address, signs in and walks the screens with text commands such as "tap", "item" and
 * "type". It then asserts on the text that Ask("screen") returns. The profile tests all pass
 * through OpenProfile, which ends on the directory detail fragment; the two menu tests go straight
 * to a drawer entry. Several tests add or change records on the server, and one server process
 * serves the whole collection.
 */
using System;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's own records the way a user goes: log in as emma, open the side menu's PROFILE
    /// (tap the header, then its profile button) and walk from the directory detail into each record.
    /// </summary>
    [Collection("Server")]
    public class ProfileJobsTests
    {
        private readonly string _server;

        /// <summary>
        /// The ServerFixture parameter is never used, but asking for it makes xUnit create the
        /// collection fixture first, so ZALROTRO_SERVER is already set when it is read here.
        /// </summary>
        public ProfileJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void EmergencyContactAddedShowsInTheList()
        {
            // A new host per test, disposed at the end of the using block, so no screen state
            // carries over between tests.
            using (var host = new AppHost(_server))
            {
                OpenProfile(host);
                HostLoginTests.Do(host, "item LvEmployeeTaskItems Emergency Contacts");
                Assert.Contains("activity EmergencyContactActivity", host.Ask("screen"));
                // On the contacts list, saveButton opens an empty Add Emergency Contact form, as
                // the next assertion checks.
                HostLoginTests.Do(host, "tap saveButton");
                Assert.Contains("emergencyContactDetailHeaderText TextView \"Add Emergency Contact\"", host.Ask("screen"));
                HostLoginTests.Ok(host.Ask("type firstNameTextView Ann"));
                HostLoginTests.Ok(host.Ask("type lastNameTextView Contact"));
                // Relationship is not typed: tapping the field opens a dialog list and the value
                // is picked from it.
                HostLoginTests.Do(host, "tap relationshipTextView", "item custom_dialog_list Friend");
                HostLoginTests.Ok(host.Ask("type mobilePhoneNumberEditText 5551234567"));
                HostLoginTests.Do(host, "tap rightButton");

                var screen = host.Ask("screen");
                Assert.Contains("activity EmergencyContactActivity", screen);
                // The saved contact is back on the list with the typed ten digits shown formatted,
                // so 5551234567 becomes (555) 123-4567.
                Assert.Contains("Ann Contact | Friend | (555) 123-4567", screen);
            }
        }

        [Fact]
        public void DependentAddedShowsInTheList()
        {
            using (var host = new AppHost(_server))
            {
                OpenProfile(host);
                HostLoginTests.Do(host, "item LvEmployeeTaskItems Dependents", "tap add_dependent");
                Assert.Contains("activity DependentEditActivity", host.Ask("screen"));
                HostLoginTests.Do(host, "tap relationshipEditText", "item custom_dialog_list Child");
                HostLoginTests.Ok(host.Ask("type firstNameEditText Max"));
                HostLoginTests.Ok(host.Ask("type lastNameEditText Dependent"));
                // rightButton saves and returns from DependentEditActivity to DependentsActivity,
                // where the row shows the name and the relationship.
                HostLoginTests.Do(host, "tap rightButton");

                var screen = host.Ask("screen");
                Assert.Contains("activity DependentsActivity", screen);
                Assert.Contains("Name: Max Dependent | Child", screen);
            }
        }

        [Fact]
        public void CompensationOpensTheDirectDepositDetail()
        {
            using (var host = new AppHost(_server))
            {
                OpenProfile(host);
                HostLoginTests.Do(host, "item LvEmployeeTaskItems Compensation/Pay");
                var pay = host.Ask("screen");
                Assert.Contains("activity EmployeeCompensationAndPay", pay);
                Assert.Contains("txtPayType TextView \"Hourly\"", pay);
                // Only the last four digits of the account are expected, after a mask of four
                // asterisks.
                Assert.Contains("****1003", pay);

                HostLoginTests.Do(host, "tap edit_item");
                var detail = host.Ask("screen");
                Assert.Contains("activity EmployeeDirectDepositDetail", detail);
                // The direct deposit fields are read-only here, and the screen text marks them
                // (disabled).
                Assert.Contains("txtBankName EditText \"First Demo Bank\" (disabled)", detail);
                Assert.Contains("txtRoutingNumber EditText \"021000021\" (disabled)", detail);
            }
        }

        [Fact]
        public void TaxWithholdingListsTheFederalTax()
        {
            using (var host = new AppHost(_server))
            {
                OpenProfile(host);
                HostLoginTests.Do(host, "item LvEmployeeTaskItems Taxes Withholding");

                var screen = host.Ask("screen");
                Assert.Contains("activity EmployeeTaxesWithholding", screen);
                Assert.Contains("workLocationTextView TextView \"NY\"", screen);
                // Withholding rows join label and value pairs with " | "; the filing status is
                // matched on its own.
                Assert.Contains("Exemptions | 1 | Federal Withholding | Multiple jobs | NO", screen);
                Assert.Contains("| Single", screen);
            }
        }

        [Fact]
        public void EditProfileSavesTheMobilePhone()
        {
            using (var host = new AppHost(_server))
            {
                OpenProfile(host);
                HostLoginTests.Do(host, "tap ibEditEmployee");
                var edit = host.Ask("screen");
                Assert.Contains("activity EmployeeDirectoryEdit", edit);
                Assert.Contains("txtEmployeeDirectoryPhone1EditText EditText \"555-0103\"", edit);
                // The value goes into the second phone field, and after saving it is expected back
                // as the mobile phone on the detail fragment.
                HostLoginTests.Ok(host.Ask("type txtEmployeeDirectoryPhone2EditText 555-0177"));
                HostLoginTests.Do(host, "tap SaveButton");

                var detail = host.Ask("screen");
                Assert.Contains("fragment EmployeeDirectoryDetail", detail);
                Assert.Contains("tvEmployeeMobilePhone TextView \"555-0177\"", detail);
            }
        }

        [Fact]
        public void BenefitsMenuShowsTheDashboard()
        {
            using (var host = new AppHost(_server))
            {
                // OpenMenuItem is given the account and the drawer entry and returns the screen
                // text asserted on.
                var screen = HostLoginTests.OpenMenuItem(host, "emma", "Emma#2026", "BENEFITS");

                Assert.Contains("fragment EmBenefitsFragment \"BENEFITS\"", screen);
                Assert.Contains("ZalroTro_Fragment_Em_Benefits_Title TextView \"Benefits Dashboard\"", screen);
            }
        }

        [Fact]
        public void TaxFormsMenuShowsTheFormsList()
        {
            using (var host = new AppHost(_server))
            {
                var screen = HostLoginTests.OpenMenuItem(host, "emma", "Emma#2026", "TAX FORMS");

                Assert.Contains("fragment YearEndFormsFragment \"TAX FORMS\"", screen);
                // Only the presence of the no-forms message view is checked, not its text.
                Assert.Contains("noYearEndFormsMessage TextView", screen);
            }
        }

        /// <summary>Opens the side menu, drops down its header and taps PROFILE: the directory detail of the employee.</summary>
        private static void OpenProfile(AppHost host)
        {
            HostLoginTests.SignIn(host, "emma", "Emma#2026", "login_button");
            HostLoginTests.Do(host, "tap btnToggle", "tap relativeLayout", "tap profileButton");
            // Checking arrival here makes a failed navigation show up before the test's own steps
            // start.
            Assert.Contains("fragment EmployeeDirectoryDetail", host.Ask("screen"));
        }
    }
}
