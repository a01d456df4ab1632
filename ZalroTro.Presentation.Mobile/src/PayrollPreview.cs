/*
 * PayrollPreview holds the result of a payroll preview: a decimal total, the calculated checks and
 * the validation messages. It follows the same pattern as Payroll: GetInstance turns a null or
 * empty string into an empty preview and deserializes anything else, and Serialize writes it back
 * as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace ZalroTro.Presentation.Mobile
{
    public class PayrollPreview
    {
        public decimal TotalCaseRequired { get; set; }

        /// <summary>
        /// Both lists are left out of the SQLite mapping but still travel in the XML.
        /// </summary>
        [SQLite.Ignore]
        public List<Check> CalculateChecks { get; set; }

        [SQLite.Ignore]
        public List<PayrollValidationMessageRecord> ValidationMessages { get; set; }
        protected static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(PayrollPreview));

        public PayrollPreview()
        {
            // Both lists start empty, so callers can iterate them without a null check.
            this.CalculateChecks = new List<Check>();
            this.ValidationMessages=new List<PayrollValidationMessageRecord>();
        }

       public static PayrollPreview GetInstance(string previewString)
        {
            StringReader sreader = null;

            // A null or empty string gives a preview with zero total and empty lists.
            if (String.IsNullOrEmpty(previewString))
            {
                return new PayrollPreview();
            }
            else
            {
                sreader = new StringReader(previewString);
                return (PayrollPreview)_serializer.Deserialize(sreader);
            }
        }

        public string Serialize()
        {
            StringWriter sw = new StringWriter();
            _serializer.Serialize(sw, this);
            return sw.ToString();
        }
    }
}
