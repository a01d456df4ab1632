namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BenefitStatusType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Pending")]
        Pending = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Enrolled")]
        Enrolled = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Waived")]
        Waived = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Terminated")]
        Terminated = 3,

    }
}
