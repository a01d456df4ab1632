/*
 * Supplies list rows for title-and-description entries to an Android list view. GetView builds a
 * row once per position, picking a layout from the adapter type, the expense flag and the activity
 * name, fills it, and caches it in a static dictionary that later calls for that position read
 * back. Each constructor replaces that dictionary, so every adapter instance shares one cache.
 * GetView runs inside the logger's CatchAndLog with a snapshot of position, counts and settings.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.Logging;
using Java.Lang;
using ZalroTro.Mobile.Android.UI.Activities;

namespace ZalroTro.Mobile.Android
{
	public class MenuEntityAdapter : BaseAdapter<MenuEntity>
	{
		private static readonly CatchLogger logger = new CatchLogger("MenuEntityAdapter") {LogStart = false, LogFinish = false};

		/// <summary>
		/// Keyed by row position; being static, it outlives any one adapter and is reset by each
		/// constructor.
		/// </summary>
		public static Dictionary<int, View> ViewDictionary;
		private readonly Activity activity;
		/// <summary>
		/// Zero selects the layouts chosen by class name; any positive value selects the branch
		/// keyed on className and employeeExpense.
		/// </summary>
		private readonly int adapterType = 0;
		private readonly string className;
		private readonly bool employeeExpense = false;
		private readonly List<MenuEntity> itemsList;
		private TextView lblMenuEntityTitle;
		private TextView txtMenuEntityDescription;

		public MenuEntityAdapter(Activity context, List<MenuEntity> items, string activityName = null, int type = 0)
		{
			activity = context;
			itemsList = items;
			adapterType = type;
			ViewDictionary = new Dictionary<int, View>();
			className = activityName;
		}

		/// <summary>
		/// Adapter type is fixed at 0 and className stays null, so rows get either the payroll
		/// layout or the generic cost-center layout.
		/// </summary>
		public MenuEntityAdapter(Activity context, List<MenuEntity> items, bool _employeeExpense)
		{
			activity = context;
			itemsList = items;
			adapterType = 0;
			employeeExpense = _employeeExpense;
			ViewDictionary = new Dictionary<int, View>();
		}

		public override int Count
		{
			get { return itemsList.Count; }
		}

		public override MenuEntity this[int position]
		{
			get { return itemsList[position]; }
		}

		public MenuEntity GetItemAtPosition(int position)
		{
			return itemsList[position];
		}

		public override long GetItemId(int position)
		{
			// Position doubles as the id, so ids follow list order.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			return logger.CatchAndLog<View, object>(nameof(MenuEntityAdapter), new {position, ActivityName = activity?.GetType().Name, ItemListCount =itemsList?.Count(), adapterType, className, employeeExpense}, () =>
			{
				View view = convertView;

				// Convert views are otherwise ignored. With an empty list nothing is built and
				// convertView is returned unchanged.
				if (!ViewDictionary.ContainsKey(position) && itemsList.Count > 0)
				{
					var item = itemsList[position]; //Get the current item from itemList

					if (adapterType > 0)
					{
						if (!employeeExpense)
						{
							// A null or empty name, or TimeOffStep4and5Activity, falls to the
							// cost-center layout; any other name gets the employee list layout.
							if (!string.IsNullOrEmpty(className) && !className.Equals(nameof(TimeOffStep4and5Activity)))
							{
								view = activity.LayoutInflater.Inflate(Resource.Layout.menu_entity_employee_list_view, parent, false);

								// With an empty description the inflated row keeps the text from
								// the layout resource.
								if (!string.IsNullOrEmpty(item.Description))
								{
									lblMenuEntityTitle = view.FindViewById<TextView>(Resource.Id.lblMenuEntityTitle);
									txtMenuEntityDescription = view.FindViewById<TextView>(Resource.Id.txtMenuEntityDescription);
									lblMenuEntityTitle.Text = item.Title + ":";
									txtMenuEntityDescription.Text = item.Description;
									lblMenuEntityTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
									txtMenuEntityDescription.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
								}
							}
							else
							{
								view = activity.LayoutInflater.Inflate(Resource.Layout.cost_center_time_off_list_view, parent, false);
								CostCenterSetup(view, item);
							}
						}
						else
						{
							view = activity.LayoutInflater.Inflate(Resource.Layout.cost_center_employee_payroll, parent, false);
							CostCenterSetup(view, item);
						}
					}
					else
					{
						if (!employeeExpense)
						{
							if (className == nameof(TimeOffStep4and5Activity))
							{
								// Inflated without a parent, so layout parameters from the
								// resource root are not applied here.
								view = activity.LayoutInflater.Inflate(Resource.Layout.time_off_remaining_entity_list_view, null);
							}
							else
							{
								view = activity.LayoutInflater.Inflate(Resource.Layout.cost_center_time_off_list_view, null);
							}

							CostCenterSetup(view, item);
						}
						else
						{
							view = activity.LayoutInflater.Inflate(Resource.Layout.cost_center_employee_payroll, parent, false);
							CostCenterSetup(view, item);
						}
					}

					// Only type 1 clears the description padding; types 2 and above keep the
					// layout's padding.
					if (adapterType == 1)
					{
						view.FindViewById<TextView>(Resource.Id.txtMenuEntityDescription).SetPadding(0, 0, 0, 0);
					}

					ViewDictionary[position] = view;
				}
				else
				{
					if (itemsList.Count > 0)
					{
						// Returns the cached row even when Android passed in a different recycled
						// view.
						view = ViewDictionary[position];
					}
				}

				return view;
			});
		}

		private void CostCenterSetup(View view, MenuEntity item)
		{
			// Reassigns the shared label fields, so they always refer to the row configured last.
			var relativeLayoutEmployeeExpence = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutEmployeeExpence);
			lblMenuEntityTitle = view.FindViewById<TextView>(Resource.Id.lblMenuEntityTitle);
			txtMenuEntityDescription = view.FindViewById<TextView>(Resource.Id.txtMenuEntityDescription);
			var ivExpandCostCenterViewIcon = view.FindViewById<ImageView>(Resource.Id.ivExpandCostCenterViewIcon);

			lblMenuEntityTitle.Text = item.Title;

			// A description of exactly "Select" marks an unset cost center and keeps the layout's
			// default colors, icon and background.
			if (!item.Description.Equals("Select"))
			{
				//Set Green color to the font if the cost center is not empty
				lblMenuEntityTitle.SetTextColor(global::Android.Graphics.Color.ParseColor("#2CA14C"));
				txtMenuEntityDescription.SetTextColor(global::Android.Graphics.Color.ParseColor("#2CA14C"));

				// Not every chosen layout has the expand icon, so it is set only when present.
				if (ivExpandCostCenterViewIcon != null)
					ivExpandCostCenterViewIcon.SetImageResource(Resource.Drawable.icon_arrow_expand_circle_down);
				relativeLayoutEmployeeExpence.SetBackgroundResource(Resource.Drawable.parent_rl_with_stroke);
			}

			// For SvDailyFragment the text depends on cost centers selected under this title: two
			// or more show the item description, exactly one shows that cost center's own
			// description, none leaves the layout's text.
			if (!string.IsNullOrEmpty(className) && className.Equals(nameof(SvDailyFragment)))
			{
				var selectedCCs = SvDailyFragment.FullsetOfCCs[item.Title].SelectedCC.Where(a => a.Value.CCSelected);
				var noOfSelectedCCs = selectedCCs.Count();
				if (noOfSelectedCCs > 1)
				{
					txtMenuEntityDescription.Text = item.Description;
				}
				else if (noOfSelectedCCs == 1)
				{
					var selectedCCIndex = selectedCCs.ElementAt(0).Value.CCDescription;
					txtMenuEntityDescription.Text = selectedCCIndex;
				}
			}
			else
			{
				txtMenuEntityDescription.Text = item.Description;
			}

			lblMenuEntityTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
			txtMenuEntityDescription.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
		}
	}

	/// <summary>
	/// Both properties are settable, but rows already cached by the adapter are not rebuilt when
	/// they change.
	/// </summary>
	public class MenuEntity
	{
		public MenuEntity(string title, string description)
		{
			Title = title;
			Description = description;
		}

		public string Description { get; set; }
		public string Title { get; set; }

	}
}
