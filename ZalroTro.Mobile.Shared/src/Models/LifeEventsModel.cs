using System.Collections.Generic;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// What the qualified-life-events screen shows: the events and the lookup lists to edit them.
    /// </summary>
    public class LifeEventsModel
    {
        public List<BenefitQualifiedLifeEventPOCO> QLEList { get; set; }
        public List<EnumWithDescription> QLETypes { get; set; }
        public List<EnumWithDescription> QLERequestStatus { get; set; }
        public List<EmployeeAvatar> Employees { get; set; }
        public List<EnumWithDescription> ChangesToMakeType { get; set; }
        public List<EnumWithDescription> DocumentType { get; set; }
        public Dictionary<int, string> ChangesToMakeTypeShort { get; set; }
    }
}
