/*
 * States of an absence request, with Description text. Approved is 0, so an unset value of this
 * type reads as Approved.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum AbsenceRequestStatusTS
    {
        [Description("Absence Request status Approved")]
        Approved = 0,
        [Description("Absence Request status Requested")]
        Requested = 1,
        [Description("Absence Request status Declined")]
        Declined = 2,
    }
}
