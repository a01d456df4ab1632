/*
 * Exception that passes its caller-supplied message unchanged to the base Exception.
 */
using System;

namespace BriteLio.TimeAttendance.Shared
{
    public class DataAccsesException : Exception 
    {
        public DataAccsesException(string message) : base(message)
        {

        }
    }
}
