namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum TimeClockScheduleRequestType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Cover")]
        Cover = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Trade")]
        Trade = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"OpenShift")]
        OpenShift = 2,

    }
}
