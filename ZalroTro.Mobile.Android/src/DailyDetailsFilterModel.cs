using System.Collections.Generic;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The Daily Details filter for one cost centre title: every cost centre of that title by
    /// lookup Id, each marked selected or not.
    /// </summary>
    public class DailyDetailsFilterModel
    {
        public Dictionary<int, CostCenterInfo> SelectedCC { get; set; }
    }

    /// <summary>
    /// One cost centre lookup entry in the Daily Details filter.
    /// </summary>
    public class CostCenterInfo
    {
        public int CCId { get; set; }
        public string CCCode { get; set; }
        public string CCDescription { get; set; }
        public bool CCSelected { get; set; }
    }
}
