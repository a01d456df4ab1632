/*
 * PayrollProcess carries the outcome of a payroll run: a decimal total, a success flag and a
 * result message. It round-trips through XML the same way as Payroll.
 * PayrollValidationMessageRecord is a plain severity and message pair, used by
 * PayrollPreview.ValidationMessages.
 */
using System;
using System.IO;


namespace ZalroTro.Presentation.Mobile
{
    public class PayrollProcess
    {
        public decimal TotalCaseRequired { get; set; }
        public bool Sucess { get; set; }
        public string ResultsMessage { get; set; }

        protected static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(PayrollProcess));

        public PayrollProcess()
        {
        }

       public static PayrollProcess GetInstance(string processString)
        {
            StringReader sreader = null;

            // A null or empty string gives defaults: total 0, the flag false and the message null.
            if (String.IsNullOrEmpty(processString))
            {
                return new PayrollProcess();
            }
            else
            {
                sreader = new StringReader(processString);
                return (PayrollProcess)_serializer.Deserialize(sreader);
            }
        }

        public string Serialize()
        {
            StringWriter sw = new StringWriter();
            _serializer.Serialize(sw, this);
            return sw.ToString();
        }
    }

    public class PayrollValidationMessageRecord
    {
        public int Severity { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create records during
        /// deserialization.
        /// </summary>
        public PayrollValidationMessageRecord()
        {
        }
    }
}
