/*
 * Keeps a public swipe flag for a Telerik RadListView. The flag turns true when a swipe starts and
 * is cleared once the swipe's action has finished.
 */
using System.Threading;
using Android.App;
using Android.Views;
using Com.Telerik.Widget.List;
using Java.Lang;
using Object = Java.Lang.Object;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    class RadListViewSwipeListener : Object, SwipeExecuteBehavior.ISwipeExecuteListener
    {
        public bool swipe;

        public RadListViewSwipeListener (Activity context)
        {
            swipe = false;
        }

        public void OnSwipeStarted(int position)
        {
            swipe = true;
        }

        public void OnSwipeProgressChanged(int position, int offset, View swipeContent)
        {
        }

        public void OnSwipeEnded(int position, int offset)
        {
        }

        public void OnExecuteFinished(int position)
        {
            // Cleared from a thread-pool thread through Helper.Debounce with a value of 450,
            // rather than directly.
            ThreadPool.QueueUserWorkItem(o =>
            {
                Helper.Debounce(() =>
                {
                    swipe = false;
                }, 450);
            });
        }
    }
}
