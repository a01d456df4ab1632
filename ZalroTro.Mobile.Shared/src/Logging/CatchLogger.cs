/*
 * Wraps synchronous and asynchronous delegates with logging. Every CatchAndLog overload ends in
 * one of two core methods, which give each run a fresh Guid and a stopwatch. When LogStart or
 * LogFinish is set, they write "Starting" and "Finished" records through AddDebugRecord, and they
 * pass any exception to SaveException before rethrowing it, or before returning default when
 * IgnoreEx is set. AddDebugRecord sends each record to the DataContext event tracker, the
 * debug-record store and the console, tagged with a shared id and ClassName. FenceLogger adds a
 * session id and a launch location to every record.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Tools;
using Exception = System.Exception;

namespace ZalroTro.Mobile.Shared.Logging
{
    public class CatchLogger
    {
        /// <summary>
        /// Static and created once for the type, so every CatchLogger instance stamps the same
        /// value on its records.
        /// </summary>
        private static readonly Guid id = Guid.NewGuid();

        public CatchLogger(string className)
        {
            ClassName = className;
        }

        public bool LogFinish { get; set; } = true;
        public bool LogStart { get; set; } = true;
        public string ClassName { get; set; }
        /// <summary>
        /// When true, exceptions are still saved but are swallowed, and the caller gets default(T),
        /// for example null or 0; the void and Task wrappers then complete normally.
        /// </summary>
        public bool IgnoreEx { get; set; } = false;

        [DebuggerStepThrough]
        public void AddDebugRecord(string category, string key)
        {
            // Passes an empty object instead of null so that the null check below still builds the
            // tracked arguments.
            AddDebugRecord(category, key, new { });
        }

        [DebuggerStepThrough]
        public virtual void AddDebugRecord<T>(string category, string key, T args)
        {
            // Each merged value is turned into a string and cut to at most 125 characters, and
            // null values become "". A 300-character value keeps its first 125 characters. Null
            // args gives null trackArgs.
            var trackArgs = args == null
                                ? null
                                : Merger.MergeIntoDictionary(args, new { id, className = ClassName })?.ToDictionary(k => k.Key, k => (k.Value?.ToString() ?? "").Length > 125 ? k.Value.ToString().Substring(0, 125) : k.Value?.ToString() ?? "");
            DataContext.TrackAppCenterEvent(category, key, trackArgs);
            // The debug store gets the merged dictionary without the 125-character cut that the
            // event tracker got.
            DataContext.AddDebugRecord(category, key, Merger.MergeIntoDictionary(args, new { id, className = ClassName }), true);

            // string.Join writes a null args as an empty slot between the commas.
            Console.WriteLine(string.Join(",", new[] { category, key, args?.ToString(), id.ToString(), ClassName }));
        }

        [DebuggerStepThrough]
        public Task CatchAndLog(string context, Func<Task> func) => CatchAndLog<int, object>(context, null, async () =>
                                                                                                        {
                                                                                                            // The dummy 0 lets the Task<T> core be reused, and
                                                                                                            // it appears as the result in the "Finished" record.
                                                                                                            await func().ConfigureAwait(false);
                                                                                                            return 0;
                                                                                                        }
                                                                                             );

        [DebuggerStepThrough]
        public Task CatchAndLog<S>(string context, S args, Func<Task> func) => CatchAndLog<int, S>(context, args, async () =>
                                                                                                                     {
                                                                                                                         await func().ConfigureAwait(false);
                                                                                                                         return 0;
                                                                                                                     }
                                                                                                  );

        [DebuggerStepThrough]
        public Task<T> CatchAndLog<T>(string context, Func<Task<T>> func)
        {
            return CatchAndLog<T, object>(context, null, func);
        }

        [DebuggerStepThrough]
        public void CatchAndLog(string context, Action act)
        {
            // The null is passed as the argument value, so the record arguments come from a lambda
            // that returns null.
            CatchAndLog<object>(context, null, act);
        }

        [DebuggerStepThrough]
        public void CatchAndLog<S>(string context, S args, Action act)
        {
            CatchAndLog<int, S>(context, args, () =>
                                               {
                                                   act();
                                                   return 0;
                                               }
                               );
        }

        [DebuggerStepThrough]
        public virtual T CatchAndLog<T, S>(string context, Func<S> funcArgs, Func<T> func)
        {
            // A new runId for each call tells apart the records of overlapping runs that share a
            // context string.
            var runId = Guid.NewGuid();
            var swatch = Stopwatch.StartNew();

            try
            {
                if (LogStart)
                {
                    // funcArgs is called again for the finish and failure records, so each record
                    // reflects the argument state at that moment. If funcArgs throws here, the
                    // catch block calls it again, and a second throw leaves the catch without
                    // reaching SaveException.
                    var oArgs = funcArgs == null ? default : funcArgs();
                    AddDebugRecord(context, "Starting", Merger.MergeIntoDictionary(oArgs, new { runId, swatch, className = ClassName }));
                }

                var result = func();

                if (LogFinish)
                {
                    var oArgs = funcArgs == null ? default : funcArgs();
                    // This logging runs inside the try block. A failure here is saved as a failure
                    // of the run, and with IgnoreEx it replaces a successful result with default.
                    AddDebugRecord(context, "Finished", Merger.MergeIntoDictionary(oArgs, new { result, runId, swatch, className = ClassName }));
                }

                return result;
            }
            catch (Exception ex)
            {
                var oArgs = funcArgs == null ? default : funcArgs();
                SaveException(context, ex, Merger.MergeIntoDictionary(oArgs, new { runId, swatch }));

                if (IgnoreEx) return default;
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        [DebuggerStepThrough]
        public virtual T CatchAndLog<T, S>(string context, S args, Func<T> func) =>
                                               CatchAndLog(context, () => args, func);

        [DebuggerStepThrough]
        public virtual async Task<T> CatchAndLog<T, S>(string context, Func<S> funcArgs, Func<Task<T>> func)
        {
            var runId = Guid.NewGuid();
            var swatch = Stopwatch.StartNew();

            try
            {
                if (LogStart)
                {
                    var oArgs = funcArgs == null ? default : funcArgs();
                    AddDebugRecord(context, "Starting", Merger.MergeIntoDictionary(oArgs, new { runId, swatch, className = ClassName }));
                }

                // ConfigureAwait(false) means the finish logging may run on a thread other than
                // the caller's.
                var result = await func().ConfigureAwait(false);

                if (LogFinish)
                {
                    var oArgs = funcArgs == null ? default : funcArgs();
                    AddDebugRecord(context, "Finished", Merger.MergeIntoDictionary(oArgs, new { result, runId, swatch, className = ClassName }));
                }

                return result;
            }
            catch (Exception ex)
            {
                var oArgs = funcArgs == null ? default : funcArgs();
                SaveException(context, ex, Merger.MergeIntoDictionary(oArgs, new { runId, swatch }));

                if (IgnoreEx) return default;
                throw;
            }
        }

        [DebuggerStepThrough]
        public virtual Task<T> CatchAndLog<T, S>(string context, S args, Func<Task<T>> func) =>
                                               CatchAndLog(context, () => args, func);

        [DebuggerStepThrough]
        public virtual void SaveException<TEx>(string context, TEx ex) where TEx : Exception =>
                                               SaveException<TEx, object>(context, ex, null);

        /// <summary>
        /// Never rethrows, so callers of this method continue after the exception is recorded in
        /// two DataContext sinks and on the console.
        /// </summary>
        public virtual void SaveException<TEx, S>(string context, TEx ex, S extra) where TEx : Exception
        {
            DataContext.SaveAppCenterException(ex, context, extra);
            DataContext.SaveException(context, ex);

            Console.WriteLine(string.Join(",", new[] { context, "CaughtException", ex.ToString(), ClassName }));
        }
    }


    public class FenceLogger : CatchLogger
    {
        private static Guid guid = Guid.NewGuid();

        public FenceLogger(string className) : base(className)
        {
        }

        /// <summary>
        /// CatchAndLog calls the virtual AddDebugRecord, so its "Starting" and "Finished" records
        /// also pick up the launch location and session id. The base class then merges in its own
        /// id and ClassName as well.
        /// </summary>
        public override void AddDebugRecord<T>(string category, string key, T args)
        {
            // LaunchedFromLocation is read on each call, so a change to it shows in later records.
            base.AddDebugRecord(category, key, Merger.MergeIntoDictionary(args, new { launchType = new { ZalrotroMobileCore.LaunchedFromLocation }, sessionId = guid }));
        }

        public void DebugLog(string func) => DebugLog<object>(func, null);

        /// <summary>
        /// The category is the static session Guid in "n" format, 32 hex digits with no hyphens, so
        /// all DebugLog records from one session share a category.
        /// </summary>
        public void DebugLog<T>(string func, T arg) where T : class  => AddDebugRecord(guid.ToString("n"), func, arg);

    }
}
