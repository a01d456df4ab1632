/*
 * Android versions of ThreadHelper's background and UI dispatch. Work goes either to the .NET
 * thread pool or onto the given Activity's UI thread, and both methods return without waiting for
 * it to finish.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Tools;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class DroidThreadHelper : ThreadHelper
    {
        private readonly Activity context;

        public DroidThreadHelper(Activity context)
        {
            this.context = context;
        }

        protected override void RunOnBgImpl(Func<Task> func)
        {
            ThreadPool.QueueUserWorkItem(async _ => await func().ConfigureAwait(false));
        }

        protected override void RunOnUiImpl(Func<Task> func)
        {
            context.RunOnUiThread(async () =>
            {
                await func().ConfigureAwait(false);
            });
        }
    }
}
