using System.Runtime.Serialization;
using System.CodeDom.Compiler;

namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BenefitPlansViewType
    {
        [EnumMember(Value = @"Current")]
        Current = 0,

        [EnumMember(Value = @"History")]
        History = 1,

        [EnumMember(Value = @"Upcoming")]
        Upcoming = 2
    }
}
