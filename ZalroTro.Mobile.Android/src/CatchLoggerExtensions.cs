using System;
using System.Runtime.CompilerServices;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The CatchAndLog forms the Android screens call that the shared logger does not declare:
    /// without a context (the calling member's name is used), with the arguments after the
    /// action, and with named arguments functionName, parameters and action.
    /// </summary>
    public static class CatchLoggerExtensions
    {
        public static void CatchAndLog(this CatchLogger logger, Action act, [CallerMemberName] string functionName = "")
        {
            logger.CatchAndLog(functionName, act);
        }

        public static void CatchAndLog<S>(this CatchLogger logger, S args, Action act, [CallerMemberName] string functionName = "")
        {
            logger.CatchAndLog(functionName, args, act);
        }

        public static void CatchAndLog<S>(this CatchLogger logger, string context, Action act, S args)
        {
            logger.CatchAndLog(context, args, act);
        }

        public static void CatchAndLog<S>(this CatchLogger logger, string functionName, S parameters, Action action)
        {
            logger.CatchAndLog(functionName, parameters, action);
        }
    }
}
