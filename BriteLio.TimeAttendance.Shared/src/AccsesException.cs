/*
 * Exception whose Message is always a fixed no-rights text; it has no constructor that takes a
 * message.
 */
using System;

namespace BriteLio.TimeAttendance.Shared
{
    public class AccsesException : Exception
    {
        public override string Message 
        {
            get
            {
                return "You have no rights to perform this action  to this page please contact your administrator";
            }
        }
    }
}
