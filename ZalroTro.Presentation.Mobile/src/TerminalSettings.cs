/*
 * Per-device terminal settings: division and device identity, optional default cost center, job
 * and task IDs, and flags toggling screen wake, quick punch, photo capture and location capture.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class TerminalSettings
    {       
        public int DivisionID { get; set; }

        public string DeviceID { get; set; }

        /// <summary>
        /// The default IDs are nullable, and null leaves that default unset.
        /// </summary>
        public int? DefaultCostCenter1ID { get; set; }

        public int? DefaultCostCenter2ID { get; set; }

        public int? DefaultCostCenter3ID { get; set; }

        public int? DefaultCostCenter4ID { get; set; }

        public int? DefaultCostCenter5ID { get; set; }

        public int? DefaultJobID { get; set; }

        public int? DefaultTaskID { get; set; }

        public bool KeepScreenAwake { get; set; }

        public bool EnableQuickPunch { get; set; }

        public bool CapturePhoto { get; set; }

        public bool CaptureLocation { get; set; }

        public string PunchNotificationID { get; set; }
    }
}
