/*
 * Holds one progress report: a numeric Value, a message, a warning flag and a cancel flag. Each is
 * a plain field behind a get/set with no range check on Value. Nothing here acts on Cancel or
 * RaiseWarning; they are only carried between whoever sets them and whoever reads them.
 */
namespace BriteLio.TimeAttendance.Shared
{
    public class UpdateProgress
    {
        #region Variables

        private int _Value;
        private string _Message;
        private bool _RaiseWarning;
        private bool _Cancel;

        #endregion

        #region Public Property

        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        /// <value>The value.</value>
        public int Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public bool RaiseWarning
        {
            get { return _RaiseWarning; }
            set { _RaiseWarning = value; }
        }

        public bool Cancel
        {
            get { return _Cancel; }
            set { _Cancel = value; }
        }
        #endregion
    }

}
