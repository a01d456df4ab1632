/*
 * Plain data holder pairing an Address and Action with an Allowed flag and a ControlName; each
 * setter stores its value unchanged.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class RoleRight
    {
        private string _address;
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
       
        private string _action;
        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }
 
        private bool _allowed;
        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        public bool Allowed 
        {
            get { return _allowed; }
            set { _allowed = value; }
        }

        public string ControlName { get; set; }
    }
}
