namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum CalculationType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Flat")]
        Flat = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Percent")]
        Percent = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"RemainOnCheck")]
        RemainOnCheck = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"TotalPaycardBalance")]
        TotalPaycardBalance = 3,

    }
}
