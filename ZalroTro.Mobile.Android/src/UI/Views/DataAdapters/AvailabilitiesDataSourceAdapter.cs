namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Text;
    using global::Android.Text.Style;
    using global::Android.Views;
    using global::Android.Widget;
    using ZalroTro.Mobile.Shared;
    using Com.Telerik.Widget.List;
    using ZalroTro.Mobile.Android.Classes;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Android.UI.Tools;
    using ZalroTro.Mobile.Android.UI.Activities;
    using Newtonsoft.Json;
    using ZalroTro.Mobile.Android.UI.Tools.Overlays;
    using ZalroTro.Mobile.Shared.BackgroundTasks;

    /// <summary>
    /// Class AvailabilitiesDataSourceAdapter.
    /// </summary>
    /// <seealso cref="Com.Telerik.Widget.List.ListViewDataSourceAdapter" />
    public class AvailabilitiesDataSourceAdapter : ListViewDataSourceAdapter
    {
        /// <summary>
        /// The activity
        /// </summary>
        private Activity activity;

        /// <summary>
        /// The availabilities
        /// </summary>
        private List<EmployeeScheduleAvailability> availabilities;

        /// <summary>
        /// The progress dialog
        /// </summary>
        private CustomProgressDialog progressDialog;

        /// <summary>
        /// The action
        /// </summary>
        private Action action;

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailabilitiesDataSourceAdapter"/> class.
        /// </summary>
        /// <param name="mActivity">The m activity.</param>
        /// <param name="availabilitiesList">The availabilities list.</param>
        /// <param name="action">The action.</param>
        public AvailabilitiesDataSourceAdapter(Activity mActivity, List<EmployeeScheduleAvailability> availabilitiesList, Action action): base(availabilitiesList)
        {
            // The same list goes to the base adapter and to GetItemByPosition, so positions there
            // index this list directly.
            this.activity = mActivity;
            this.action = action;
            this.availabilities = availabilitiesList;
        }

        /// <summary>
        /// Called when [create item view holder].
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewType">Type of the view.</param>
        /// <returns>ListViewHolder.</returns>
        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            LayoutInflater inflater = LayoutInflater.From(parent.Context);
            View view = inflater.Inflate(Resource.Layout.availability_listview_item, parent, false);
            return new AvailabilityViewHolder(view);
        }

        /// <summary>
        /// Called when [bind item view holder].
        /// </summary>
        /// <param name="viewHolder">The view holder.</param>
        /// <param name="entity">The entity.</param>
        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var availability = (EmployeeScheduleAvailability)entity;
            var holder = viewHolder as AvailabilityViewHolder;
            // "M/d/yyyy" does not pad month or day, and "/" follows the current culture's date
            // separator.
            var dateStr = availability.StartDate.ToString("M/d/yyyy").Trim();
            SpannableStringBuilder stringBuilder = new SpannableStringBuilder();
            SpannableString spannableStringDate = new SpannableString(dateStr);
            string hexOfSilk = activity.Resources.GetString(Resource.Color.colorPrimary);
            // The color span covers only the date text; the "Availability as of " prefix appended
            // before it keeps the default color.
            spannableStringDate.SetSpan(new ForegroundColorSpan(Color.ParseColor(hexOfSilk)), 0, dateStr.Length, SpanTypes.ExclusiveExclusive);
            stringBuilder.Append("Availability as of ");
            stringBuilder.Append(spannableStringDate);
            holder.AvailabilityDateTV.SetText(stringBuilder, TextView.BufferType.Spannable);
            // Stored on the holder so the click handlers read whichever availability is bound when
            // they fire.
            holder.EmployeeScheduleAvailability = availability;
            // Rows in the "Older Availabilities" group are read-only, with edit and delete hidden.
            if (availability.AvailabilityGroup == "Older Availabilities")
            {
                holder.EditIB.Visibility = ViewStates.Gone;
                holder.DeleteIB.Visibility = ViewStates.Gone;
            }
            else
            {
                // Visibility is restored explicitly because holders are reused across groups.
                holder.EditIB.Visibility = ViewStates.Visible;
                holder.DeleteIB.Visibility = ViewStates.Visible;
            }

            // Click handlers are attached once per holder; they read the currently bound availability.
            if (!holder.ClickHandlersAttached)
            {
            holder.ClickHandlersAttached = true;
            holder.DeleteIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Declared before construction so the button lambdas can refer to the box they
                    // close.
                    CustomMessageBox messageBox = null;

                    messageBox = new CustomMessageBox(this.activity, "Delete Availability", "Are you sure you want to delete the selected availability?", CustomMessageBox.MessageType.Warning, true, true, false, "Cancel", "Yes", true, () =>
                    {
                        messageBox.Close();
                    }, () =>
                    {
                        messageBox.Close();
                        // DeleteAvailability receives the holder, not the item, and reads the ID
                        // when the delete runs.
                        this.DeleteAvailability(holder);
                    });

                    messageBox.Show();

                }, 350);

            };

            holder.EditIB.Click += (a, b) =>
            {
                Helper.Debounce(() => {

                    var editCollection = new List<EmployeeScheduleAvailability>();
                    // The converter takes a collection, so the single edited availability is
                    // wrapped in a one-item list.
                    editCollection.Add(holder.EmployeeScheduleAvailability);
                    var swaggerAvailability = EmployeeScheduleAvailability.JavaToSwaggerAvailability(editCollection);
                    var swaggerAvailabilityJson = JsonConvert.SerializeObject(swaggerAvailability);

                    var intent = new Intent();

                    intent.SetClass(this.activity, typeof(AvailabilityStep2And3Activity));
                    intent.PutExtra("IsEdit", true);
                    intent.PutExtra("swaggerAvailabilityJson", swaggerAvailabilityJson);
                    // Index 0 is the converted edited item, because the list passed in holds
                    // exactly one entry.
                    intent.PutExtra("AvailabilityToEdit", swaggerAvailability[0].ToJson());

                    this.activity.StartActivity(intent);

                }, 350);

            };
            }
            holder.AvailabilityDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Called when [create group view holder].
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewType">Type of the view.</param>
        /// <returns>ListViewHolder.</returns>
        public override ListViewHolder OnCreateGroupViewHolder(ViewGroup parent, int viewType)
        {
            // Group headers use a plain text holder that shows the group key's string.
            LayoutInflater inflater = LayoutInflater.From(parent.Context);
            View view = inflater.Inflate(Resource.Layout.availability_listview_header, parent, false);
            return new ListViewTextHolder(view, Resource.Id.availabilities_header_tv);
        }

        /// <summary>
        /// Called when [bind group view holder].
        /// </summary>
        /// <param name="viewHolder">The view holder.</param>
        /// <param name="groupKey">The group key.</param>
        public override void OnBindGroupViewHolder(ListViewHolder viewHolder, Java.Lang.Object groupKey)
        {
            ((ListViewTextHolder)viewHolder).TextView.Text = (groupKey).ToString();
            ((ListViewTextHolder)viewHolder).TextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// This method gets the current availability item by position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>EmployeeScheduleAvailability.</returns>
        public EmployeeScheduleAvailability GetItemByPosition(int position)
        {
            // Throws ArgumentOutOfRangeException for a position outside the list passed to the
            // constructor.
            return availabilities[position];
        }

        /// <summary>
        /// Availability View will be deleted after confirmation dialog.
        /// Progress dialog will display to user while employee availability 
        /// will be deleted async on a background thread
        /// 
        /// also to shown changes onResume of Availability All Activity Page
        /// </summary>
        /// <param name="holder">The holder.</param>
        private void DeleteAvailability(AvailabilityViewHolder holder)
        {

            // No RunOnUiThread is used, so this must be called on the UI thread, as the dialog
            // button callback does.
            this.progressDialog = new CustomProgressDialog(this.activity, "Deleting availability...");
            this.progressDialog.Show();

            ThreadPool.QueueUserWorkItem(async o =>
            {
                // get current employeeId and ID to remove
                int employeeId = GlobalContext.PresentationManager.SelectedEmployeeID;
                int availabilityToRemove = holder.EmployeeScheduleAvailability.EmployeeScheduleAvailabilityID;

                // async call to delete call in API
                Action Success = () =>
                {
                    Helper.Success(this.activity, "Successfully deleted you availability", this.progressDialog, () =>
                    {
                        // this tells the action in the on resume that we have delete a entry so we want to sync at that point
                        // because we could no internet connectivity at this moment to query the database
                        this.action?.Invoke();
                    });
                   
                };

                Action Failed = () =>
                {
                    Helper.Failed(this.activity, "You availability could not be deleted, do you want to try again?", this.progressDialog, () =>
                    {
                        // Retry repeats the whole delete, including a new progress dialog, for the
                        // same holder.
                        DeleteAvailability(holder);
                    });                   
                };

                await ScheduleAvailabilityTask.DeleteScheduleAvailability(employeeId, availabilityToRemove, success: Success, failed: Failed).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Class ViewHolder.
        /// </summary>
        /// <seealso cref="Com.Telerik.Widget.List.ListViewHolder" />
        internal class AvailabilityViewHolder : ListViewHolder
        {
            /// <summary>
            /// Gets or sets the availability date tv.
            /// </summary>
            /// <value>The availability date tv.</value>
            public TextView AvailabilityDateTV { get; set; }

            /// <summary>
            /// Gets or sets the edit ib.
            /// </summary>
            /// <value>The edit ib.</value>
            public ImageButton EditIB { get; set; }

            /// <summary>
            /// Gets or sets the delete ib.
            /// </summary>
            /// <value>The delete ib.</value>
            public ImageButton DeleteIB { get; set; }

            /// <summary>
            /// Gets or sets the employee schedule availability.
            /// </summary>
            /// <value>The employee schedule availability.</value>
            public EmployeeScheduleAvailability EmployeeScheduleAvailability { get; set; }

            /// <summary>
            /// Gets or sets the employee schedule availability json.
            /// </summary>
            /// <value>The employee schedule availability json.</value>
            public string EmployeeScheduleAvailabilityJson { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the click handlers have been attached.
            /// </summary>
            /// <value><c>true</c> if the click handlers are attached; otherwise, <c>false</c>.</value>
            public bool ClickHandlersAttached { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="AvailabilityViewHolder"/> class.
            /// </summary>
            /// <param name="view">The view.</param>
            public AvailabilityViewHolder(View view) : base(view)
            {
                // Views are looked up once per inflated row and reused on each bind.
                this.AvailabilityDateTV = view.FindViewById<TextView>(Resource.Id.availability_date_tv);
                this.EditIB = view.FindViewById<ImageButton>(Resource.Id.edit_ib);
                this.DeleteIB = view.FindViewById<ImageButton>(Resource.Id.delete_ib);
            }
        }
    }
}
