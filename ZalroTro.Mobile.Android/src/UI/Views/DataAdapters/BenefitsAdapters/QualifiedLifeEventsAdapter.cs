/*
 * Shows an employee's qualified life events as list rows, newest request first, each with type,
 * change, status, date and a grid of benefit-type icons. GetView builds each row once per position
 * and caches it. Row buttons either open LifeEventActivity for editing or confirm and delete the
 * event. Deletion runs on the thread pool through BenefitsLifeEventsTask, and on success flags
 * EmBenefitsFragment for a forced sync and invokes the reload callback supplied by the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Java.Lang;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Shared.Resources.Values;
using ZalroTro.Mobile.Shared.BackgroundTasks.Benefits;
using System.Threading;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters.BenefitsAdapters
{
	public class QualifiedLifeEventsAdapter : BaseAdapter
	{
		Activity _context;
		List<ZalroTro.Mobile.Shared.SwagProxy.BenefitQualifiedLifeEventPOCO> _qleList;
		List<ZalroTro.Mobile.Shared.SwagProxy.EnumWithDescription> _qleTypes;
		List<ZalroTro.Mobile.Shared.SwagProxy.EnumWithDescription> _changesToMake;
		List<ZalroTro.Mobile.Shared.SwagProxy.EnumWithDescription> _qleRequestStatus;
		/// <summary>
		/// Fully built rows keyed by position; a cached row keeps showing the event it was first
		/// built with.
		/// </summary>
		Dictionary<int, View> _views;
		/// <summary>
		/// Holder of the row currently being built; it is overwritten for every new row.
		/// </summary>
		QualifiedLifeEventsAdapterViewHolder _holder;
		CustomProgressDialog _progressDialog;
		Action _reloadList;
		Fragment _fragment;

		public QualifiedLifeEventsAdapter (Fragment frag, Activity context, List<ZalroTro.Mobile.Shared.SwagProxy.BenefitQualifiedLifeEventPOCO> qle, List<ZalroTro.Mobile.Shared.SwagProxy.EnumWithDescription> qleTypes, 
			List<ZalroTro.Mobile.Shared.SwagProxy.EnumWithDescription> changesToMake, List<ZalroTro.Mobile.Shared.SwagProxy.EnumWithDescription> qleRequestStatus, Action reloadList)
		{
			
			_context = context;
			// Events with no RequestDate compare lowest, so the descending sort puts them last.
			_qleList = qle.OrderByDescending (x => x.RequestDate).ToList();
			_qleTypes = qleTypes;
			_qleRequestStatus = qleRequestStatus;
			_reloadList = reloadList;
			_changesToMake = changesToMake;
			_fragment = frag;
			_views = new Dictionary<int, View>();
		}

		/// <summary>
		/// Returns the position itself as the item, not the event.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// convertView is effectively ignored: the first call for a position inflates and fills a
		/// row, and later calls return the cached one.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView; 
			BenefitQualifiedLifeEventPOCO qle = _qleList.ElementAt (position);

			if (!_views.ContainsKey (position)) 
			{
				_holder = new QualifiedLifeEventsAdapterViewHolder ();
				view = _context.LayoutInflater.Inflate (Resource.Layout.SingleQualifiedLifeEvent, parent, false);

				_holder.QualifiedLifeEvent = qle;
				_holder.TypeOfQLETV = view.FindViewById<TextView> (Resource.Id.TypeOfQLETV);
				_holder.ChangesToMakeTV = view.FindViewById<TextView> (Resource.Id.ChangesToMakeTV);
				_holder.RequestedTV = view.FindViewById<TextView> (Resource.Id.RequestedTV);
				_holder.DateTV = view.FindViewById<TextView> (Resource.Id.DateTV);
				_holder.IncludedPlansIV = view.FindViewById<ImageView> (Resource.Id.IncludedPlansIV);
				_holder.DeleteIB = view.FindViewById<ImageButton> (Resource.Id.DeleteIB);
				_holder.EditIB = view.FindViewById<ImageButton> (Resource.Id.EditIB);
				_holder.ActionButtonsLL = view.FindViewById<LinearLayout> (Resource.Id.ActionButtonsLL);
				_holder.BenefitsIconVerticalLL = view.FindViewById<LinearLayout> (Resource.Id.BenefitsIconVerticalLL);


				_holder.TypeOfQLETV.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
				_holder.ChangesToMakeTV.SetTypeface (ZalroTroFonts.Cera (), TypefaceStyle.Normal);
				_holder.RequestedTV.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
				_holder.DateTV.SetTypeface (ZalroTroFonts.Cera (), TypefaceStyle.Normal);

				// First throws InvalidOperationException when the event's QleType, Status or
				// ChangeType has no matching entry in its lookup list.
				EnumWithDescription qleType = _qleTypes.Where (x => x.Id == qle.QleType).First ();
				_holder.TypeOfQLETV.Text = qleType.Description;

				EnumWithDescription qleRequest = _qleRequestStatus.Where (x => x.Id == qle.Status).First ();
				_holder.RequestedTV.Text = qleRequest.Name;


				// Null when RequestDate is missing, leaving the date blank; otherwise
				// month/day/four-digit year without leading zeros.
				_holder.DateTV.Text = qle.RequestDate?.ToString ("M/d/yyyy");

				// The entry found has Id equal to ChangeType, so the label comes from ChangeType
				// itself; the lookup only requires that the id exists.
				_holder.ChangesToMakeTV.Text = GetChangeTypeShortString(_changesToMake.Where(x => x.Id == qle.ChangeType).First().Id);

				var width = _context.Resources.DisplayMetrics.WidthPixels;
				// Screens 1080 px wide or narrower fix the two text columns at 210 and 200 dp.
				if (width <= 1080)
				{
					var layoutParams = _holder.TypeOfQLETV.LayoutParameters;
					layoutParams.Width = Helper.ConvertDpToPixel(_context, 210f);
					_holder.TypeOfQLETV.LayoutParameters = layoutParams;

					var layoutParams2 = _holder.ChangesToMakeTV.LayoutParameters;
					layoutParams2.Width = Helper.ConvertDpToPixel(_context, 200f);
					_holder.ChangesToMakeTV.LayoutParameters = layoutParams2;
                }

				int checkCircleHeight = Helper.ConvertDpToPixel(_context, 90);
				int benefitIconWidth = Helper.ConvertDpToPixel(_context, 36); // CircleWidth of icon benefit types are put into
				int benefitIconMargin = Helper.ConvertDpToPixel(_context, 10); // Margins of the icons, 5 dp on each side
				int rowSideMargin = Helper.ConvertDpToPixel(_context, 21f);

				// Width left after four side margins, the check circle and one icon margin,
				// divided by icon width; at 3 px per dp on 1080 px: (1080 - 252 - 270 - 30) / 108
				// = 4 icons. A result of 0 makes the decimal division below throw
				// DivideByZeroException.
				int maxIconsInRow = (width - rowSideMargin * 4 - checkCircleHeight - benefitIconMargin) / benefitIconWidth;
				int extraPlans = qle.BenefitTypes.Count - maxIconsInRow;

				decimal rowIterations = (decimal)qle.BenefitTypes.Count / (decimal)maxIconsInRow;
				// An odd or fractional row count gets 1 added before truncation, e.g. 6 icons at 4
				// per row: 1.5 becomes 2.5, giving 2 rows; 3 icons at 4 per row use 1 row below.
				if (rowIterations % 2 > 0)
					rowIterations += 1;

				int iterations = maxIconsInRow > qle.BenefitTypes.Count ? 1 : (int)rowIterations;

				int idx = 0;

				for (int i = 0; i < iterations; i++)
				{
					_holder.BenefitsIconHorizontalLL = new LinearLayout (_context);
					_holder.BenefitsIconHorizontalLL.Orientation = Orientation.Horizontal;

					// Stops once idx reaches the icon count, so the last row may be partial.
					for (int j = 0; j < maxIconsInRow; j++) 
					{
						if (idx == qle.BenefitTypes.Count)
							break;
						
						var layout = _context.LayoutInflater.Inflate (Resource.Layout.SmallBenefitIconCheckOverlay, parent, false);
						// Each icon gets its own inflated overlay, passed with its benefit type
						// and the current row layout.
						EmBenefitsFragment.GetAndAddBenefitPlantypeIcon (_context, qle.BenefitTypes.ElementAt (idx), layout, _holder.BenefitsIconHorizontalLL);
						idx++;
					}

					_holder.BenefitsIconVerticalLL.AddView(_holder.BenefitsIconHorizontalLL);
				}

				// Captured so the handlers act on this row's event after _holder has moved on to
				// later rows.
				var holder = _holder;

                _holder.EditIB.Click += (a, b) =>
				{
					// Debounced by 350 ms; request code 100 sends the result to the owning
					// fragment, and the event travels as JSON in QLEToEdit.
					Helper.Debounce(() => 
					{
						Intent intent = new Intent ();
						intent.SetClass (_context, typeof(LifeEventActivity));
						intent.PutExtra ("TopTitle", BenefitsStrings.BenefitsQLE_EditLifeEvent);
						intent.PutExtra ("IsEdit", true);
						intent.PutExtra ("QLEToEdit", holder.QualifiedLifeEvent.ToJson ());
						_fragment.StartActivityForResult (intent, 100);
					}, 350);
				};

				_holder.DeleteIB.Click += (a, b) =>
				{
					// Declared first so the button callbacks can close this same box; allowClose
					// false leaves only the two buttons to dismiss it.
					CustomMessageBox messageBox = null;
					messageBox = new CustomMessageBox(
						_context,
						CommonStrings.Warning,
						BenefitsStrings.BenefitsQLE_DeletePopupMessage,

						messageType: CustomMessageBox.MessageType.Warning,
						showCancelButton: true,
						showOkButton: true,
						showNeutralButton: false,

						cancelButtonText: CommonStrings.Cancel,
						okButtonText: CommonStrings.Yes,

						allowClose: false,

						cancelEvent: () => 
						{
							messageBox.Close();
						},
						okEvent: () =>
						{
							messageBox.Close();
							DeleteLifeEvent(holder);
						});

					messageBox.Show();
				};

				view.Tag = _holder;
				_views [position] = view;
			}
			else 
			{
				view = _views [position];
			}

			return view;
		}

		public override int Count 
		{
			get 
			{ 
				return _qleList.Count; 
			}
		}

		/// <summary>
		/// Shows a progress dialog, then after a 350 ms debounce queues the delete on the thread
		/// pool. Success sets the static _forceSync and invokes _reloadList if one was given; the
		/// action handed to Helper.Failed calls DeleteLifeEvent again with the same holder, opening
		/// a new dialog.
		/// </summary>
		void DeleteLifeEvent(QualifiedLifeEventsAdapterViewHolder holder)
		{
			// Stored in a field and handed to Helper.Success or Helper.Failed; a later delete
			// replaces it.
			_progressDialog = new CustomProgressDialog (_context, BenefitsStrings.BenefitsQLE_DeleteProgressDialogMessage);
			_progressDialog.Show ();

			Helper.Debounce(() => ThreadPool.QueueUserWorkItem (async o =>
				await BenefitsLifeEventsTask.DeleteQualifiedLifeEvent(holder.QualifiedLifeEvent.Id, success: () =>
					{
						Helper.Success (_context, BenefitsStrings.BenefitsQLE_DeleteSuccessMessage, _progressDialog, () =>
						{
							EmBenefitsFragment._forceSync = true;
							_reloadList?.Invoke();
						});
					},
					failed: () =>
					{
						Helper.Failed (_context, BenefitsStrings.BenefitsQLE_DeleteErrorMessage, _progressDialog, () =>
						{
							DeleteLifeEvent(holder);
						});
					}).ConfigureAwait(false)
			), 350);
		}

		/// <summary>
		/// Maps change-type ids 0 to 6 to short labels, ids 1 and 4 sharing one; any other id
		/// yields an empty label.
		/// </summary>
		private string GetChangeTypeShortString(int changeTypeID)
		{
			var str = "";
			switch (changeTypeID)
			{
				case 0:
					str = "Enroll in or change coverage";
					break;
				case 1:
					str = "Enroll in coverage";
					break;
				case 2:
					str = "Drop coverage";
					break;
				case 3:
					str = "Drop spouse from coverage";
					break;
				case 4:
					str = "Enroll in coverage";
					break;
				case 5:
					str = "Drop partner from coverage";
					break;
				case 6:
					str = "Other";
					break;
				default:
					break;
			}
			return str;
		}
	}

	/// <summary>
	/// Views and event of one row; BenefitsIconHorizontalLL refers to whichever icon row is being
	/// filled during the build.
	/// </summary>
	public class QualifiedLifeEventsAdapterViewHolder : Java.Lang.Object
	{
		public TextView TypeOfQLETV { get; set; }
		public TextView ChangesToMakeTV { get; set; }
		public TextView RequestedTV { get; set; }
		public TextView DateTV { get; set; }
		public ImageView IncludedPlansIV { get; set; }
		public ImageButton DeleteIB { get; set; }
		public ImageButton EditIB { get; set; }
		public LinearLayout ActionButtonsLL { get; set; }
		public LinearLayout BenefitsIconVerticalLL { get; set; }
		public LinearLayout BenefitsIconHorizontalLL { get; set; }
		public BenefitQualifiedLifeEventPOCO QualifiedLifeEvent { get; set; }
	}
}
