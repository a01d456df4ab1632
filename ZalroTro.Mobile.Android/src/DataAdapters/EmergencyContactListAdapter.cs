/*
 * Binds a list of employee contact models to swipeable Telerik list rows that show name,
 * relationship, phone and email, and open a dialer, a mail app or a detail screen on tap. The
 * constructor builds a relationship-ID-to-name lookup from the first contact, which every row bind
 * then reads. Each bind stores its click and touch delegates on the holder, so a recycled holder
 * drops its old delegates before it attaches new ones for its new position. The swipe back view
 * gets a trash icon whose tap passes the row position to a callback from the caller and then
 * refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation;
using Newtonsoft.Json;
using static Android.Views.View;

namespace ZalroTro.Mobile.Android.DataAdapters
{
    public class EmergencyContactListAdapter : Com.Telerik.Widget.List.ListViewAdapter
    {
        private Activity activity = null;
        private IList<EmployeeContactModel> contactList = null;
        private Dictionary<int, View> views = null;
        /// <summary>
        /// Maps relationship IDs to display names; it stays null when the adapter is built from an
        /// empty list, and rows then show no relationship.
        /// </summary>
        private Dictionary<int, string> relationshipDictionary = null;


        /// <summary>
        /// Receives the position of a row whose trash icon was tapped; the adapter itself removes
        /// nothing, so deletion is up to the caller.
        /// </summary>
        private Action<int> EmergencyContactListView_BackViewClicked { get; }

        /// <summary>
        /// contactList keeps the reference passed in, and every bind and click handler indexes into
        /// it by position.
        /// </summary>
        public EmergencyContactListAdapter(Activity _activity, IList<EmployeeContactModel> _listItems, Action<int> emergencyContactListView_BackViewClicked) : base(_listItems)
        {
            activity = _activity;
            contactList = _listItems;
            views = new Dictionary<int, View>();
            EmergencyContactListView_BackViewClicked = emergencyContactListView_BackViewClicked;
            if (_listItems.Any())
            {
                // The lookup comes from the first contact only and is used for every row, so it
                // must hold the relationships of all contacts.
                relationshipDictionary = _listItems[0].GetRelationShipList();
            }
        }

        /// <summary>
        /// Returns the position itself rather than the contact; GetItemByPosition returns the
        /// model.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets the specified item by it's position from the contact list.
        /// </summary>
        /// <returns>Emergency contact</returns>
        /// <param name="position">Index of the contact in the contact list.</param>
        public EmployeeContactModel GetItemByPosition(int position)
        {
            return contactList[position];
        }

        /// <summary>
        /// The ID is the position, so IDs shift when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Creates the view holder for a list item.
        /// </summary>
        /// <returns>The view holder.</returns>
        /// <param name="parent">Parent.</param>
        /// <param name="viewType"></param>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = activity.LayoutInflater.Inflate(Resource.Layout.contact_list_item, null);
            EmergencyContactItemViewHolder viewHolder = new EmergencyContactItemViewHolder(view);
            return viewHolder;
        }

        /// <summary>
        /// Applies data to each of view holders.
        /// </summary>
        /// <param name="viewHolder">View holder.</param>
        /// <param name="position">Index of view holder in the list.</param>
        public override void OnBindListViewHolder(Com.Telerik.Widget.List.ListViewHolder viewHolder, int position)
        {
            EmergencyContactItemViewHolder holder = viewHolder as EmergencyContactItemViewHolder;
            // put data on the holder
            holder.EmergencyContactName.Text = contactList[position].FirstName + " " + contactList[position].LastName;
            holder.EmergencyContactName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            holder.EmergencyContactRelationship.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // show or hide relationship
            var relationship = "";
            if (relationshipDictionary != null && relationshipDictionary.Any()) { 
                // FirstOrDefault on a dictionary yields a default pair whose Value is null when no
                // key matches, e.g. RelationshipID 7 missing from the lookup gives null, which the
                // check below treats like an empty name.
                relationship = relationshipDictionary.Where(y => y.Key == contactList[position].RelationshipID).FirstOrDefault().Value;
            }
            // With no name found, the relationship line is set to Gone so the row leaves no blank
            // gap.
            if (!string.IsNullOrWhiteSpace(relationship))
            {
                holder.EmergencyContactRelationship.Visibility = ViewStates.Visible;
                holder.EmergencyContactRelationship.Text = relationship;
            }
            else
            {
                holder.EmergencyContactRelationship.Visibility = ViewStates.Gone;
            }

            // phone number
            if (!string.IsNullOrWhiteSpace(contactList[position].MobilePhone))
            {
                holder.PhoneLayout.Visibility = ViewStates.Visible;
                holder.EmergencyContactMobilePhoneNumber.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                holder.EmergencyContactMobilePhoneNumber.Text = contactList[position].MobilePhone;
                // Holders are reused for different positions, so the previous delegate has to be
                // removed first; without this a tap would run both the old and the new handler and
                // open a dialer for more than one contact.
                if (holder.PhoneClickHandler != null)
                {
                    holder.PhoneLayout.Click -= holder.PhoneClickHandler;
                }
                holder.PhoneClickHandler = (o, e) =>
                {
                    Intent call = new Intent(Intent.ActionDial);
                    // The lambda reads contactList when tapped, using the position captured at
                    // bind time, so it dials whatever number is at that index at that moment.
                    call.SetData(global::Android.Net.Uri.Parse("tel:" + contactList[position].MobilePhone));
                    activity.StartActivity(call);
                };
                holder.PhoneLayout.Click += holder.PhoneClickHandler;
            }
            else
            {
                holder.PhoneLayout.Visibility = ViewStates.Gone;
            }

            // email
            if (!string.IsNullOrWhiteSpace(contactList[position].Email))
            {
                holder.EmailLayout.Visibility = ViewStates.Visible;
                holder.EmergencyContactEmail.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                holder.EmergencyContactEmail.Text = contactList[position].Email;
                // Same replace-then-attach pattern as the phone handler, keeping one email
                // delegate per holder.
                if (holder.EmailClickHandler != null)
                {
                    holder.EmailLayout.Click -= holder.EmailClickHandler;
                }
                holder.EmailClickHandler = (o, e) =>
                {
                    Intent email = new Intent(Intent.ActionView);
                    // A mailto URI with ActionView lets the system pick the app that handles it.
                    email.SetData(global::Android.Net.Uri.Parse("mailto:" + contactList[position].Email));
                    activity.StartActivity(email);
                };
                holder.EmailLayout.Click += holder.EmailClickHandler;
            }
            else
            {
                holder.EmailLayout.Visibility = ViewStates.Gone;
            }

            // The edit touch delegate is replaced on every bind for the same reason as the click
            // delegates above.
            if (holder.EditTouchHandler != null)
            {
                holder.EmergencyContactEditView.Touch -= holder.EditTouchHandler;
            }
            holder.EditTouchHandler = (o, e) =>
            {
                //go to details
                if (e.Event.Action == MotionEventActions.Down)
                {
                    // Only the Down action starts navigation, so the later Move and Up events of
                    // the same touch do not start it again; the launch goes through
                    // Helper.Debounce with a 350 ms delay.
                    Helper.Debounce(() =>
                    {
                        Intent intent = new Intent();
                        intent.SetClass(activity, typeof(EmergencyContactDetailActivity));
                        intent.PutExtra("EmergencyContactViewType", (int)ViewHandler.View);
                        // The contact is passed as JSON text in an intent extra, next to the
                        // view-mode value, for the detail activity to read.
                        intent.PutExtra("EmergencyContact", JsonConvert.SerializeObject(contactList[position]));
                        activity.StartActivity(intent);
                    }, delayInMilliseconds: 350);
                }
            };
            holder.EmergencyContactEditView.Touch += holder.EditTouchHandler;
        }
        
        /// <summary>
        /// Applies data to each of view holders.
        /// </summary>
        /// <param name="holder">View holder.</param>
        /// <param name="position">Index of view holder in the list.</param>
        public override void OnBindSwipeContentHolder(ListViewHolder holder, int position)
        {
            // Expects the swipe item's root to be a RelativeLayout whose second child is a
            // LinearLayout; any other layout makes these casts throw InvalidCastException.
            RelativeLayout contentRoot = (RelativeLayout)holder.ItemView;
            LinearLayout layoutCommand = (LinearLayout)contentRoot.GetChildAt(1);
            var rootLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            ImageView imgViewCommand = new ImageView(contentRoot.Context);
            rootLayoutParams.Gravity = GravityFlags.Center;
            rootLayoutParams.RightMargin = Helper.ConvertDpToPixel(activity, 15);
            imgViewCommand.LayoutParameters = rootLayoutParams;
            imgViewCommand.SetImageResource(Resource.Drawable.trash_red);
            // A new ImageView and handler are made on each bind, and the handler captures this
            // bind's position.
            imgViewCommand.Click  += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    // The callback gets the position first, then NotifyDataSetChanged redraws the
                    // rows so any change the callback made to the list shows.
                    EmergencyContactListView_BackViewClicked.Invoke(position);
                    NotifyDataSetChanged();
                }
                , delayInMilliseconds: 350);
            };

            // Clearing the command container first keeps a single trash icon per row when a holder
            // is bound again.
            layoutCommand.RemoveAllViews();
            layoutCommand.AddView(imgViewCommand);
        }

        /// <summary>
        /// Holds a row's views plus the delegates currently attached to them, so a later bind can
        /// detach exactly those delegates.
        /// </summary>
        public class EmergencyContactItemViewHolder : Com.Telerik.Widget.List.ListViewHolder
        {
            public TextView EmergencyContactName
            {
                get;
                set;
            }

            public TextView EmergencyContactRelationship
            {
                get;
                set;
            }

            public TextView EmergencyContactMobilePhoneNumber
            {
                get;
                set;
            }

            public TextView EmergencyContactEmail
            {
                get;
                set;
            }

            public RelativeLayout PhoneLayout
            {
                get;
                set;
            }

            public RelativeLayout EmailLayout
            {
                get;
                set;
            }

            public RelativeLayout EmergencyContactEditView
            {
                get;
                set;
            }

            public EventHandler PhoneClickHandler
            {
                get;
                set;
            }

            public EventHandler EmailClickHandler
            {
                get;
                set;
            }

            public EventHandler<View.TouchEventArgs> EditTouchHandler
            {
                get;
                set;
            }

            /// <summary>
            /// Looks up each row view once by resource ID; a missing ID leaves that property null,
            /// and the bind code that uses it would then throw.
            /// </summary>
            public EmergencyContactItemViewHolder(View view) : base(view)
            {
                EmergencyContactName = view.FindViewById<TextView>(Resource.Id.contact_list_item_contact_name);
                EmergencyContactRelationship = view.FindViewById<TextView>(Resource.Id.contact_list_item_relationship);
                EmergencyContactMobilePhoneNumber = view.FindViewById<TextView>(Resource.Id.contact_list_item_phone_number);
                EmergencyContactEmail = view.FindViewById<TextView>(Resource.Id.contact_list_item_email);
                PhoneLayout = view.FindViewById<RelativeLayout>(Resource.Id.contact_list_item_phone_layout);
                EmailLayout = view.FindViewById<RelativeLayout>(Resource.Id.contact_list_item_email_layout);
                EmergencyContactEditView = view.FindViewById<RelativeLayout>(Resource.Id.employee_contact_row_edit_icon);
            }
        }
    }
}
