namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BenefitPlanTypeEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Medical")]
        Medical = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Dental")]
        Dental = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Vision")]
        Vision = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Life")]
        Life = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"AD")]
        AD = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"LTD")]
        LTD = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"CriticalIllness")]
        CriticalIllness = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"AccidentalDeath")]
        AccidentalDeath = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"WellnessPrgm")]
        WellnessPrgm = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Mileage")]
        Mileage = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"MobilePhone")]
        MobilePhone = 10,

    }
}
