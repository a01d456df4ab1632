/*
 * Generic extension helpers: one creates an empty list typed like its argument, the other
 * deep-copies an object through a DataContractSerializer round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace BriteLio.TimeAttendance.Shared
{
    public static class ExtentionMethods
    {
        public static List<T> ListOfType<T>(this T type)
        {
            return new List<T>();
        }

        public static T Clone<T>(this T source)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                // Rewinds the stream so ReadObject starts at the written data rather than at its
                // end.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

    }
}
