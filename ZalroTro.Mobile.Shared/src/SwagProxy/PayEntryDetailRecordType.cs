namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum PayEntryDetailRecordType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Earnings")]
        Earnings = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Deductions")]
        Deductions = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Taxes")]
        Taxes = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"DirectDeposits")]
        DirectDeposits = 3,

    }
}
