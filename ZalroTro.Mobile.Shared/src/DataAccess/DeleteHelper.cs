/*
 * Deletes SQLite rows by key values, running one parameterized statement per value inside a single
 * transaction. On failure each method records the table and value count through
 * DataContext.SaveException, rolls back and rethrows. DeleteTheseObjects reads keys by reflection
 * and hands them to DeleteTheseByKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public class DeleteHelper
    {
        public static void DeleteTheseByKey<S>(SQLiteConnection db, IEnumerable<S> IDs, string primaryKeyField, string table)
        {
            db.BeginTransaction();
            // Table and field names are spliced into the SQL text, and only the key value is a
            // parameter. An empty IDs sequence commits an empty transaction.
            string deleteCommand = "DELETE FROM [" + table + "] WHERE [" + primaryKeyField + "] = ?";

            try
            {
                foreach (S id in IDs)
                {
                    db.Execute(deleteCommand, id);
                }
                db.Commit();
            }
            catch(Exception ex)
            {
                DataContext.SaveException(nameof(DeleteHelper), ex, new { Table = table, Count = IDs.Count(), primaryKeyField, deleteCommand });
                db.Rollback();
                throw;
            }
        }

        public static void DeleteTheseByCodeIdAndType<S>(SQLiteConnection db, IEnumerable<S> IDs, int detailType, string table)
        {
            db.BeginTransaction();
            // With detailType 3 and table T, this yields DELETE FROM "T" WHERE
            // "PayCalendarDetailRecordType" = "3" AND  "CodeID" = ?.
            string deleteCommand = string.Format("DELETE FROM \"{0}\" WHERE \"{1}\" = \"{2}\" AND  \"{3}\" = ?", table, 
                "PayCalendarDetailRecordType", detailType, "CodeID");
            try
            {
                foreach (S id in IDs)
                {
                    db.Execute(deleteCommand, id);
                }
                db.Commit();
            }
            catch(Exception ex)
            {
                DataContext.SaveException(nameof(DeleteHelper), ex, new { Table = table, Count = IDs.Count(), deleteCommand });
                db.Rollback();
                throw;
            }
        }

        public static void DeleteTheseObjects<T>(SQLiteConnection db, IEnumerable<T> objects, string primaryKeyField)
        {
            // Single throws unless exactly one public property has that exact name. Distinct drops
            // repeated key values, and the class name serves as the table name.
            PropertyInfo prop = typeof(T).GetProperties().Single(s => s.Name == primaryKeyField);
            List<object> ids = objects.Select(o => prop.GetValue(o)).Distinct().ToList();
            DeleteTheseByKey(db, ids, primaryKeyField, typeof(T).Name);
        }
    }
}
