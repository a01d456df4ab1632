namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum PunchEntryType
    {

        [System.Runtime.Serialization.EnumMember(Value = @"WebEntry")]
        WebEntry = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"ClockPunch")]
        ClockPunch = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"WebPunch")]
        WebPunch = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"PhonePunch")]
        PhonePunch = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"TextPunch")]
        TextPunch = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"MobilePunch")]
        MobilePunch = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"TwitterPunch")]
        TwitterPunch = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"OtherPunch")]
        OtherPunch = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"ClockTerminal")]
        ClockTerminal = 8,

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum SchedulePageType
    {

        [System.Runtime.Serialization.EnumMember(Value = @"Invalid")]
        Invalid = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Main")]
        Main = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"EmployeeDetail")]
        EmployeeDetail = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"SelfService")]
        SelfService = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"MobileAndroid")]
        MobileAndroid = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"MobileApple")]
        MobileApple = 5,

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ScheduleSearchFieldType
    {

        [System.Runtime.Serialization.EnumMember(Value = @"Invalid")]
        Invalid = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Overall")]
        Overall = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"EmployeeID")]
        EmployeeID = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter1")]
        CostCenter1 = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter2")]
        CostCenter2 = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter3")]
        CostCenter3 = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter4")]
        CostCenter4 = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter5")]
        CostCenter5 = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"Job")]
        Job = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Task")]
        Task = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"None")]
        None = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"Time")]
        Time = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"RemovePending")]
        RemovePending = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"OpenShifts")]
        OpenShifts = 13,

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ScheduleStyleType
    {

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter1")]
        CostCenter1 = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter2")]
        CostCenter2 = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter3")]
        CostCenter3 = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter4")]
        CostCenter4 = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"CostCenter5")]
        CostCenter5 = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"Job")]
        Job = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"Task")]
        Task = 6,

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ValidateUserErrorType
    {

        [System.Runtime.Serialization.EnumMember(Value = @"NoError")]
        NoError = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"UserNameNullOrEmpty")]
        UserNameNullOrEmpty = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"NoUserName")]
        NoUserName = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"UserLockedOut")]
        UserLockedOut = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"CompanyLockedOut")]
        CompanyLockedOut = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidCredentials")]
        InvalidCredentials = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"NoEmployeeId")]
        NoEmployeeId = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"NoDivisionId")]
        NoDivisionId = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"UserTypeNull")]
        UserTypeNull = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidOpenID")]
        InvalidOpenID = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"UnknownError")]
        UnknownError = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"MFAEmpty")]
        MFAEmpty = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"MFAInvalid")]
        MFAInvalid = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"MFAExpired")]
        MFAExpired = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"MaxMFAAttempts")]
        MaxMFAAttempts = 14,

    }

    #pragma warning restore  1591
}
