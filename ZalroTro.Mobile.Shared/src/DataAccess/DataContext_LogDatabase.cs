/*
 * Copies debug log rows from the main data store into a separate log database, with database
 * access serialized on one static lock. SetupLogDb opens the log database under that lock and
 * calls MoveLogs, and DbLock connections hold the same lock until they are disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        private static void MoveLogs(SQLiteConnection db)
        {
            using (var configConnection = new DataContext().GetDataContextConnection())
            {
                // If the copy fails, it rolls back and rethrows before the source rows are
                // deleted, so no logs are lost.
                db.BeginTransaction();
                try
                {
                    List<MyDebugInfo> debugs = configConnection.Table<MyDebugInfo>().ToList();
                    db.InsertAll(debugs, true);
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }

                // Source rows are cleared only after the commit, and then both files are vacuumed
                // to reclaim space.
                configConnection.DeleteAll<MyDebugInfo>();
                configConnection.Execute("vacuum");
                db.Execute("vacuum");
            }
        }

        private static async Task SaveLogsToDbPeriodicallyAsync()
        {
            // Runs synchronously and returns an already completed task.
            SaveLogsToDbPeriodically();
            await Task.CompletedTask.ConfigureAwait(false);
        }

        private static SQLiteConnection SetupLogDb()
        {
            int sleepCount = 0;
            // Gives up after seven 500 ms sleeps (about 3.5 s) and continues even if FolderPath is
            // still blank.
            while (string.IsNullOrWhiteSpace(FolderPath))
            {
                Thread.Sleep(500);
                if (++sleepCount > 6)
                    break;
            }
            return DbLock.LockAndRun(() =>
            {
                var tempConnection = new SQLiteConnection(LogDbPath, true);
                tempConnection.CreateTable<MyDebugInfo>();

                MoveLogs(tempConnection);
                return tempConnection;
            });
        }
    }

    /// <summary>
    /// Holds the shared static lock from construction until Dispose. Monitor is reentrant, so the
    /// creating thread can still use LockAndRun while other threads wait.
    /// </summary>
    public class DbLock : SQLiteConnection
    {
        readonly static object mylock = new object();

        bool lockIsOpen;

        public DbLock(string databasePath, bool storeDateTimeAsTicks = true) : base(databasePath, storeDateTimeAsTicks)
        {
            Monitor.Enter(mylock, ref lockIsOpen);
        }
        internal static T LockAndRun<T>(Func<T> func)
        {
            lock (mylock)
            {
                return func();
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Monitor.Exit must run on the thread that created the connection.
            if (lockIsOpen)
            {
                Monitor.Exit(mylock);
                lockIsOpen = false;
            }
        }
    }
}
