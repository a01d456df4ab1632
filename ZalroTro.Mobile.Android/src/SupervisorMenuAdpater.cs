/*
 * Shows supervisor menu entries in a list, using one of two row layouts. The plain layout shows
 * only the title. The action layout adds a styled title and an icon taken from the entry's
 * drawable resource ID, or hides the icon when there is none. GetView inflates a fresh row on
 * every call and does not reuse convertView. Each entry also carries an Action and a section flag,
 * which this adapter does not read.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android
{
    public class SupervisorMenuAdpater : BaseAdapter<SupervisorItemMenu>
    {
        readonly Activity context;
        List<SupervisorItemMenu> items;
        /// <summary>
        /// Chosen once at construction; it selects the row layout for every position.
        /// </summary>
        private bool isActionList = false;

        public SupervisorMenuAdpater(Activity context, List<SupervisorItemMenu> items, bool isActionList = false)
        {
            this.context = context;
            this.items = items;
            this.isActionList = isActionList;
        }

        public override int Count
        {
            get { return this.items.Count; }
        }

        public override SupervisorItemMenu this[int position]
        {
            get { return this.items[position]; }
        }

        public SupervisorItemMenu GetItemAtPosition(int position)
        {
            return items[position];
        }

        /// <summary>
        /// The row position serves as the ID.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var employee = items[position];
            var view = convertView;
            if (!isActionList)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.LvSupervisorMenuRow, null);
                
                view.FindViewById<TextView>(Resource.Id.supervisor_menu_title).Text = employee.Title;
            }
            else
            {
                 view = context.LayoutInflater.Inflate(Resource.Layout.LvActionMenuRow, null);
                TextView t = view.FindViewById<TextView>(Resource.Id.name);
                t.Text = employee.Title;
                t.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                // ImagePath holds a drawable resource ID; null hides the icon.
                if (employee.ImagePath != null)
                {
                    view.FindViewById<ImageView>(Resource.Id.action_menu_icon).SetImageResource(employee.ImagePath.Value);
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.action_menu_icon).Visibility = ViewStates.Gone;
                }
            }

            return view;
        }
    }

    /// <summary>
    /// One menu entry: title, optional icon resource ID, the Action for a click and a section flag.
    /// </summary>
    public class SupervisorItemMenu
    {
        public SupervisorItemMenu(int? imagePath, string title, Action handler, bool isSection = false)
        {
            this.ImagePath = imagePath;
            this.Title = title;
            this.Event = handler;
            this.IsSection = isSection;
        }

        public Action Event { get; set; }
        public int? ImagePath { get; set; }
        public bool IsSection { get; set; }
        public string Title { get; set; }
    }
}
