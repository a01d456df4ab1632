namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BenefitCoverageType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Employee")]
        Employee = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"EmployeeAndSpouse")]
        EmployeeAndSpouse = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"EmployeeAndChildren")]
        EmployeeAndChildren = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"EmployeeAndFamily")]
        EmployeeAndFamily = 3,

    }
}
