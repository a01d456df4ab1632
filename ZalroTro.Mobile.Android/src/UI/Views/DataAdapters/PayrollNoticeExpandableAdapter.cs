/*
 * Groups tax notices into an expandable list keyed by year, with -1 standing for notices that have
 * no year (shown as "Other"). Within each group the notices are sorted newest received first. The
 * constructor builds the payrollNotices dictionary once, either for every year ("Show All") or for
 * the single year parsed from the filter, and then rebuilds it in ascending key order. Every later
 * call reaches a group by ElementAt position, so group positions follow the order in which entries
 * were added. GetChildView binds recycled rows through a view holder kept in the view's Tag.
 * GetGroupView caches header views in a static dictionary that each new adapter replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using Enums = ZalroTro.Mobile.Shared.Enums;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class PayrollNoticeExpandableAdapter : BaseExpandableListAdapter
    {
        private Activity context;
        private List<DivisionTaxNotice> payrollNoticeList;
        private List<Enumish> taxNoticeTypeList;
        /// <summary>
        /// Static, so it is shared by all instances; it maps a group position to its header view
        /// and is replaced with an empty dictionary in every constructor.
        /// </summary>
        public static Dictionary<int, View> groupIndicator;
        /// <summary>
        /// Maps a year, or -1 for yearless notices, to that group's notices, newest RecivedAt
        /// first.
        /// </summary>
        private Dictionary<int, List<DivisionTaxNotice>> payrollNotices;
        public PayrollNoticeExpandableAdapter(Activity context, List<DivisionTaxNotice> payrollNoticeList, List<Enumish> taxNoticeTypeList, string yearFilter)
        {
            this.context = context;
            // Stored sorted by year, but the grouping below reads the constructor parameter, not
            // this field.
            this.payrollNoticeList = payrollNoticeList.OrderBy(x => x.Year).ToList();
            this.taxNoticeTypeList = taxNoticeTypeList;
            groupIndicator = new Dictionary<int, View>();
            payrollNotices = new Dictionary<int, List<DivisionTaxNotice>>();
            // Only the exact text "Show All" selects every year; any other value goes through
            // Convert.ToInt32, which throws FormatException on non-numeric text.
            if (yearFilter == "Show All")
            {
                var Datesfilter = payrollNoticeList.Where(x => x.Year != null).ToList();
                var dictGroup = Datesfilter.GroupBy(x => x.Year.Value).ToDictionary(x => x.Key, x => x);
                var other = payrollNoticeList.Where(x => x.Year == null).ToList();
                other = other?.OrderByDescending(x => x.RecivedAt).ToList();

                // The -1 group is added only when at least one notice lacks a year, so an empty
                // "Other" header never appears.
                if (other.Any())
                {
                    payrollNotices[-1] = other;
                }

                // Copies each year's IGrouping into a list sorted newest first and stores it under
                // that year.
                for (int i = 0; i < dictGroup.Count; i++)
                {
                    var item = dictGroup.ElementAt(i).Value;
                    List<DivisionTaxNotice> NoticeList = new List<DivisionTaxNotice>();
                    for (int j = 0; j < item.Count(); j++)
                    {
                        NoticeList.Add(item.ElementAt(j));
                    }
                    NoticeList = NoticeList.OrderByDescending(x => x.RecivedAt).ToList();
                    payrollNotices[item.Key] = NoticeList;
                }
            }
            else
            {
                // In single-year mode the group is created even when nothing matches; filter
                // "2020" with no 2020 notices gives one "2020" header with zero children.
                var payrollNoticeListFilter = payrollNoticeList.Where(x => x.Year == Convert.ToInt32(yearFilter)).ToList();
                payrollNoticeListFilter = payrollNoticeListFilter.OrderByDescending(x => x.RecivedAt).ToList();
                payrollNotices[Convert.ToInt32(yearFilter)] = payrollNoticeListFilter;
            }
            // Rebuilds the dictionary in ascending key order; keys 2021, -1, 2019 become -1, 2019,
            // 2021, so "Other" is always group 0 when present.
            payrollNotices = payrollNotices.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);
        }
        /// <summary>
        /// Returns an empty string, not the notice; use GetItemByPosition to get the
        /// DivisionTaxNotice.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
           return "";
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // ElementAt walks the dictionary in its enumeration order to reach the group at this
            // position.
            return payrollNotices.ElementAt(groupPosition).Value.Count();
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            PayrollNoticeExpandableAdapterViewHolder holder = null;
            var item = payrollNotices.ElementAt(groupPosition).Value.ElementAt(childPosition);
            // A fresh row looks up its views and sets its fonts once; a recycled row takes the
            // holder from its Tag.
            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.payroll_notice_item, null);
                holder = new PayrollNoticeExpandableAdapterViewHolder();
                holder.YearValueTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_year);
                holder.QuarterValueTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_quarter);
                holder.TaxRateChangeTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_tax_type);
                holder.RefIdTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_ref);
                holder.RefIdValueTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_ref_number);
                holder.StatusTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_status); 
                holder.StatusIV = convertView.FindViewById<AppCompatImageView>(Resource.Id.item_payroll_notice_status_image);
                holder.DateTV = convertView.FindViewById<TextView>(Resource.Id.item_payroll_notice_updated);
                holder.ReceivedTV = convertView.FindViewById<TextView>(Resource.Id.item_claim_details_address);

                holder.YearValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.QuarterValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TaxRateChangeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.RefIdTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.RefIdValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.ReceivedTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                // Storing the holder in Tag lets recycled rows skip FindViewById and typeface
                // setup.
                convertView.Tag = holder;

            }
            else
            {
                holder = convertView.Tag as PayrollNoticeExpandableAdapterViewHolder;
            }
            // Matches NoticeType against IntValue; when no entry matches, the text falls back to
            // "Unspecified Notice".
            var enumNoticeType = taxNoticeTypeList.Where(x => x.IntValue == item?.NoticeType).FirstOrDefault();
            holder.TaxRateChangeTV.Text = enumNoticeType == null ? "Unspecified Notice" : enumNoticeType.Category;
            // In a .NET custom format the "/" is the current culture's date separator; 7 March
            // 2021 gives 03/07/2021 under a "/" culture.
            holder.DateTV.Text = item.RecivedAt.ToString("MM/dd/yyyy");

            // Visibility and text are reset on every bind because a recycled row still holds the
            // previous notice's values.
            if (!item.Year.HasValue)
            {
                holder.YearValueTV.Visibility = ViewStates.Gone;
                holder.YearValueTV.Text = string.Empty;
            }
            else
            {
                holder.YearValueTV.Visibility = ViewStates.Visible;
                holder.YearValueTV.Text = item.Year.ToString();
            }
            // For Year 2021 and Quarter 3 the row shows "2021/" and "Q3". With a quarter but no
            // year, the year field is made visible yet stays empty. Without a quarter, only the
            // quarter view is hidden and its old text is kept.
            if (!item.Quarter.HasValue)
            {
                holder.QuarterValueTV.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.YearValueTV.Visibility = ViewStates.Visible;
                holder.QuarterValueTV.Visibility = ViewStates.Visible;
                if (!string.IsNullOrEmpty(holder.YearValueTV.Text))
                {
                    holder.YearValueTV.Text = holder.YearValueTV.Text + "/";
                }
                holder.QuarterValueTV.Text = "Q" + item.Quarter.ToString();
            }
            holder.RefIdValueTV.Text = item.RefrenceNumber;

            // Pending shows red, Pass green and Fail gray, each labelled with the enum member
            // name; any other value leaves the recycled row's status text and icon unchanged.
            switch ((Enums.TaxNoticeStatus)item.Status)
            {
                case Enums.TaxNoticeStatus.Pending:
                    holder.StatusTV.Text = Enum.GetName(typeof(Enums.TaxNoticeStatus), Enums.TaxNoticeStatus.Pending);
                    holder.StatusIV.SetImageResource(Resource.Drawable.ic_item_payroll_notice_red);
                    break;
                case Enums.TaxNoticeStatus.Pass:
                    holder.StatusTV.Text = Enum.GetName(typeof(Enums.TaxNoticeStatus), Enums.TaxNoticeStatus.Pass);
                    holder.StatusIV.SetImageResource(Resource.Drawable.ic_item_payroll_notice_green);
                    break;
                case Enums.TaxNoticeStatus.Fail:
                    holder.StatusTV.Text = Enum.GetName(typeof(Enums.TaxNoticeStatus), Enums.TaxNoticeStatus.Fail);
                    holder.StatusIV.SetImageResource(Resource.Drawable.ic_item_payroll_notice_gray);
                    break;
            }
            return convertView;
        }

        /// <summary>
        /// Maps a clicked group/child pair back to its notice; an out-of-range position makes
        /// ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public DivisionTaxNotice GetItemByPosition(int GroupPosition, int ChildPosition)
        {
            return payrollNotices.ElementAt(GroupPosition).Value.ElementAt(ChildPosition);
        }
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Returns the group's key, so the "Other" group yields -1.
            return payrollNotices.ElementAt(groupPosition).Key;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// Ignores convertView and isExpanded. The header for each position is inflated once and
        /// cached in groupIndicator, and later calls return that cached view.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var item = convertView;
            var v = payrollNotices.ElementAt(groupPosition).Key;
            if (!groupIndicator.ContainsKey(groupPosition))
            {
                item = (context.LayoutInflater.Inflate(Resource.Layout.payroll_notice_group_item, null));
                var yearTV = item.FindViewById<TextView>(Resource.Id.item_claim_details_reference);
                var yearIV = item.FindViewById<ImageView>(Resource.Id.goToIV);

                // Only the first group gets the up-arrow icon, and only when its header is first
                // created.
                if (groupPosition == 0)
                {
                    yearIV.SetImageResource(Resource.Drawable.ic_round_arrow_blue_up);
                }
                // The -1 key produced by the constructor for yearless notices is labelled "Other".
                yearTV.Text = v == -1 ? "Other" : v.ToString();
                yearTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                groupIndicator[groupPosition] = item;
            }
            else
            {
                var view = groupIndicator[groupPosition];
                item = view;
            }
            return item;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        /// <summary>
        /// One group per dictionary key, so the count matches the number of distinct years plus
        /// "Other" when present.
        /// </summary>
        public override int GroupCount
        {
            get
            {
                return payrollNotices.Count();
            }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }
    }
    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a row's Tag, and holds the row's views
    /// looked up once in GetChildView.
    /// </summary>
    class PayrollNoticeExpandableAdapterViewHolder : Java.Lang.Object
    {
        public TextView YearValueTV { get; set; }
        public TextView QuarterValueTV { get; set; }
        public TextView TaxRateChangeTV { get; set; }
        public TextView RefIdTV { get; set; }
        public TextView RefIdValueTV { get; set; }
        public TextView StatusTV { get; set; }
        public TextView YearGroupTV { get; set; }
        public AppCompatImageView StatusIV { get; set; }
        public TextView DateTV { get; set; }
        public TextView ReceivedTV { get; set; }
    }
}
