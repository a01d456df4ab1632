namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BenefitPremiumRatingType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"MemberLevel")]
        MemberLevel = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"TierLevel")]
        TierLevel = 1,

    }
}
