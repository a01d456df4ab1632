namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BenefitPlanType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Medical")]
        Medical = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Dental")]
        Dental = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Vision")]
        Vision = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"LifeAD")]
        LifeAD = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"LifeVoluntary")]
        LifeVoluntary = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"DisShortTerm")]
        DisShortTerm = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"DisLongTerm")]
        DisLongTerm = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"FSAHealth")]
        FSAHealth = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"FSADependency")]
        FSADependency = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"HSA")]
        HSA = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"Commuter")]
        Commuter = 10,

    }
}
