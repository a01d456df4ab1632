/*
 * Serves as a Java uncaught-exception handler: it records each thread's throwable, with a
 * MemoryHelper snapshot of free, total and max heap, through DataContext.SaveException, and does
 * nothing else.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Java.Lang;
using Android.Runtime;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    [SuppressMessage("ReSharper", "PublicConstructorInAbstractClass")]
    class JavaExceptionHandler : Java.Lang.Object, Thread.IUncaughtExceptionHandler
    {
        public void UncaughtException(Thread t, Throwable e)
        {
            var info = MemoryHelper.GetInfo();

            DataContext.SaveException("JavaExceptionHandler", e, new {info});
        }
    }
}
