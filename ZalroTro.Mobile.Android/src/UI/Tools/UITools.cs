/*
 * Extension and helper methods for screens: dismissing dialogs from any thread, colouring a
 * two-button switcher to match the shown child, and drawing an employee's initials as an avatar.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public static class UITools
    {
        /// <summary>
        /// Posts the dismissal to the UI thread, so any thread may call it. A null activity or
        /// dialog does nothing, and an exception from Dismiss is only written to the console.
        /// </summary>
        public static void SafelyDismissDialog(this Activity activity, Dialog dialog)
        {
            activity?.RunOnUiThread(() =>
            {
                try
                {
                    dialog?.Dismiss();
                    dialog = null;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            });
        }

        /// <summary>
        /// Same steps for a CustomProgressDialog.
        /// </summary>
        public static void SafelyDismissDialog(this Activity activity, CustomProgressDialog dialog)
        {
            activity?.RunOnUiThread(() =>
            {
                try
                {
                    dialog?.Dismiss();
                    dialog = null;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            });
        }

        public static void UpdateSwitcherColor(ViewSwitcher viewSwitcher, Button btnTime, Button btnDate)
        {
            // Child 0 gives btnDate the rounded background and btnTime white; child 1 swaps them;
            // any other index leaves both unchanged.
            if (viewSwitcher.DisplayedChild == 0)
            {
                btnDate.SetBackgroundResource(Resource.Drawable.roundback_right);
                btnTime.SetBackgroundColor(Color.White);
            }
            else if (viewSwitcher.DisplayedChild == 1)
            {
                btnTime.SetBackgroundResource(Resource.Drawable.roundback_right);
                btnDate.SetBackgroundColor(Color.White);
            }
        }

        /// <summary>
        /// Replaces the layout's children with one centred TextView holding the two initials at 21
        /// sp, keeping their case: names starting with j and K give jK. An empty name throws
        /// IndexOutOfRangeException, and a null one throws NullReferenceException.
        /// </summary>
        public static void SetEmployeeInitials(global::Android.Content.Context context, EmployeeDirectory item, RelativeLayout relativeLayout)
        {
            relativeLayout.RemoveAllViews();
            relativeLayout.Background = context.GetDrawable(Resource.Drawable.bacground_white_round);
            char[] fchar = item.FirstName.ToCharArray();
            char[] lchar = item.LastName.ToCharArray();
            RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);

            param.AddRule(LayoutRules.CenterInParent);
            TextView t = new TextView(context)
            {
                LayoutParameters = param,
            };
            t.TextSize = 21f;
            t.SetTextColor(Color.ParseColor("#0288D2"));
            t.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            t.Text = Convert.ToString(fchar[0]) + Convert.ToString(lchar[0]);
            relativeLayout.AddView(t);
        }
    }
}
