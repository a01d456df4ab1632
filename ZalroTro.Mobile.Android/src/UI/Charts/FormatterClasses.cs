/*
 * Supplies data for a Telerik doughnut chart. DoughnutResult holds one label and one value as a
 * Java object, and DoughnutResultDataBinding reads one of its fields by name.
 */
using Com.Telerik.Widget.Chart.Engine.Databinding;
using Java.Lang;

namespace ZalroTro.Mobile.Android.UI.Charts
{
    public class DoughnutResult : Object
    {
        public DoughnutResult(string balanace, double result)
        {
            this.Balance = balanace;
            this.Result = result;
        }

        public string Balance { get; set; }
        public double Result { get; set; }
    }
    public class DoughnutResultDataBinding : DataPointBinding
    {
        string propertyName;
        public DoughnutResultDataBinding(string propertyName) : base()
        {
            this.propertyName = propertyName;
        }
        /// <summary>
        /// "Balance" returns the label and any other name returns Result. A data point of another
        /// type throws InvalidCastException.
        /// </summary>
        public override Object GetValue(Object p0)
        {
            if (this.propertyName == "Balance"){
                return ((DoughnutResult)p0).Balance;
            }
            return ((DoughnutResult)p0).Result;
        }
    }
}
