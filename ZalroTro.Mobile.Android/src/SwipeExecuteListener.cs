using Android.Views;
using Com.Telerik.Widget.List;
using Math = System.Math;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// SwipeExecuteListener
    /// </summary>
    public class SwipeExecuteListener : Java.Lang.Object, SwipeExecuteBehavior.ISwipeExecuteListener
    {
        /// <summary>
        /// Every swipe end is forwarded to this adapter to remove a row and to finish the swipe
        /// state.
        /// </summary>
        private readonly ListViewAdapter listViewAdapter;

        /// <summary>
        /// The Constructor
        /// </summary>
        /// <param name="adapter">The ListViewAdapter</param>
        public SwipeExecuteListener(ListViewAdapter adapter)
        {
            this.listViewAdapter = adapter;
        }

        /// <summary>
        /// On Swipe Started
        /// </summary>
        /// <param name="position">The position</param>
        public void OnSwipeStarted(int position)
        {

        }

        /// <summary>
        /// On Swipe Progress Changed
        /// </summary>
        /// <param name="position">The position</param>
        /// <param name="offset">The offset</param>
        /// <param name="swipeContent">The swipeContent</param>
        public void OnSwipeProgressChanged(int position, int offset, View swipeContent)
        {

        }

        /// <summary>
        /// On Swipe Ended
        /// </summary>
        /// <param name="position">The position</param>
        /// <param name="offset">The offset</param>
        public void OnSwipeEnded(int position, int offset)
        {
            // The offset sign follows the swipe direction. Abs lets a swipe either way count, so
            // -350 removes the row and 250 does not.
            int fullOffset = Math.Abs(offset);
            if (fullOffset > 300)
            {
                this.listViewAdapter.Remove(position);
            }
            // Called on every swipe end, removed or not, so the list always leaves the swipe
            // state.
            this.listViewAdapter.NotifySwipeExecuteFinished();
        }

        /// <summary>
        /// OnExecute Finished
        /// </summary>
        /// <param name="position">The position</param>
        public void OnExecuteFinished(int position)
        {
           
        }
        
    }
}
