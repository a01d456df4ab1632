namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using global::Android.App;
    using global::Android.Graphics;
    using global::Android.Views;
    using global::Android.Widget;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using Java.Lang;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class AnnouncementsAdapter.
    /// </summary>
    /// <seealso cref="global::Android.Widget.BaseAdapter" />
    internal class AnnouncementsAdapter : BaseAdapter
    {
        /// <summary>
        /// The context
        /// </summary>
        private Activity context;

        /// <summary>
        /// The announcements
        /// </summary>
        private List<LookupEntity> announcements;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnouncementsAdapter"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="announcements">The announcements.</param>
        public AnnouncementsAdapter(Activity context, List<LookupEntity> announcements)
        {
            // The list is held by reference, and Count reads it directly.
            this.announcements = announcements;
            this.context = context;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>Java.Lang.Object.</returns>
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position boxed as a Java object, not the announcement; callers needing
            // the entry must index the list.
            return position;
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>System.Int64.</returns>
        public override long GetItemId(int position)
        {
            // IDs are positions, so they are not stable when the list contents change.
            return position;
        }

        /// <summary>
        /// Creates a new View that wraps the row indicated by the position parameter.
        /// </summary>
        /// <param name="position">The number value of the item we'll represent.</param>
        /// <param name="convertView">This is either a new View that we need to populate with the time entry row information or its an old View that's about to scroll off the list that we can reuse.</param>
        /// <param name="parent">The parent for views.</param>
        /// <returns>Android.Views.View.</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var announcementRow = announcements?.ElementAt(position);
            AnnouncementsAdapterViewHolder vh = null;

            //But if it's not null, we can reuse it and fill it with info.
            if (view != null)
                vh = view.Tag as AnnouncementsAdapterViewHolder;

            // A fresh row is inflated when there is no recycled view, or when its tag is not an
            // AnnouncementsAdapterViewHolder.
            if (vh == null)
            {
                vh = new AnnouncementsAdapterViewHolder();
                view = this.context.LayoutInflater.Inflate(Resource.Layout.announcements_row, parent, false);

                vh.AnnoucementTitleTV = view.FindViewById<TextView>(Resource.Id.announcements_title_tv);
                vh.AnnouncementDateTV = view.FindViewById<TextView>(Resource.Id.announcements_date_tv);
                vh.AnnoucementValueTV = view.FindViewById<TextView>(Resource.Id.announcements_text_tv);

                view.Tag = vh;
            }

            vh.AnnoucementTitleTV.Text = announcementRow.Code;                
            // In a .NET custom format, "/" becomes the current culture's date separator; month and
            // day are zero-padded.
            vh.AnnouncementDateTV.Text = (announcementRow.StartDate)?.ToString("MM/dd/yyyy");

            // Visibility is set in both branches because recycled rows may still be hidden from an
            // earlier empty description.
            if (string.IsNullOrEmpty(announcementRow.Description))
                vh.AnnoucementValueTV.Visibility = ViewStates.Gone;
            else
            {
                vh.AnnoucementValueTV.Visibility = ViewStates.Visible;
                vh.AnnoucementValueTV.Text = announcementRow.Description;
            }

            //We're also going to setup our typefaces to use our custom fonts.
            vh.AnnouncementDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.AnnoucementTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.AnnoucementValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            return view;
        }

        public override int Count
        {
            get
            {
                return this.announcements.Count;
            }
        }
    }

    /// <summary>
    /// Class ViewHolder for AnnouncementsAdapter.
    /// </summary>
    /// <seealso cref="Java.Lang.Object" />
    internal class AnnouncementsAdapterViewHolder : Java.Lang.Object
    {
        /// <summary>
        /// Gets or sets the announcement date tv.
        /// </summary>
        /// <value>The announcement date tv.</value>
        public TextView AnnouncementDateTV { get; set; }

        /// <summary>
        /// Gets or sets the announcement title tv.
        /// </summary>
        /// <value>The announcement title tv.</value>
        public TextView AnnoucementTitleTV { get; set; }

        /// <summary>
        /// Gets or sets the annoucement value tv.
        /// </summary>
        /// <value>The annoucement value tv.</value>
        public TextView AnnoucementValueTV { get; set; }
    }
}
