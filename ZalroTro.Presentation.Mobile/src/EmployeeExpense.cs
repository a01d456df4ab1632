/*
 * Holds one expense entry and converts it to and from XML text through one XmlSerializer that all
 * instances share. Serialize writes the current property values as a string, and GetInstance reads
 * such a string back into a new object. A null or empty string becomes a default entry, so a
 * missing value can be passed straight in without a separate check.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeExpense
    {
        /// <summary>
        /// Built once, when the type is first used, and reused by GetInstance and Serialize,
        /// because creating an XmlSerializer for a type is costly.
        /// </summary>
        protected static readonly XmlSerializer _serializer =
       new XmlSerializer(typeof(EmployeeExpense));
        public decimal? Amount { get; set; }
        public byte[] Attachment { get; set; }
        public int? CostCenter1ID { get; set; }
        public int? CostCenter2ID { get; set; }
        public int? CostCenter3ID { get; set; }
        public int? CostCenter4ID { get; set; }
        public int? CostCenter5ID { get; set; }
        public DateTime Date { get; set; }
        public int EmployeeExpenseId { get; set; }
        public int EmployeeId { get; set; }
        public int ExpenseTypeId { get; set; }
        public string FileExtention { get; set; }
        public int? JobID { get; set; }
        public DateTime? LastModifiedDate { get; set; }
        public string MerchantName { get; set; }
        public string Note { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? Rate { get; set; }
        public int Status { get; set; }
        public int? TaskID { get; set; }
        public Guid? AttachmentID { get; set; }
        public int? ProcessWithDivisionPayrollID { get; set; }
        /// <summary>
        /// Null or empty input returns a new entry with default values and is never parsed. Text
        /// that is not valid XML for this type makes Deserialize throw instead.
        /// </summary>
        public static EmployeeExpense GetInstance(string expenseString)
        {
            if (string.IsNullOrEmpty(expenseString))
            {
                return new EmployeeExpense();
            }
            StringReader stringReader = null;
            stringReader = new StringReader(expenseString);
            return (EmployeeExpense)_serializer.Deserialize(stringReader);
        }
        /// <summary>
        /// Because it writes through a StringWriter, the XML declaration names utf-16 as the
        /// encoding.
        /// </summary>
        public string Serialize()
        {
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }
    }
}
