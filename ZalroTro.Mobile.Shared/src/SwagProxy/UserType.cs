namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum UserType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Administrator")]
        Administrator = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Supervisor")]
        Supervisor = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Employee")]
        Employee = 2,

    }
}
