namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum TimeClockScheduleCoverRequestStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Requested")]
        Requested = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Pending")]
        Pending = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Approved")]
        Approved = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"DeclinedByEmployee")]
        DeclinedByEmployee = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"DeclinedBySupervisor")]
        DeclinedBySupervisor = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"ClosedBySupervisor")]
        ClosedBySupervisor = 5,

    }
}
