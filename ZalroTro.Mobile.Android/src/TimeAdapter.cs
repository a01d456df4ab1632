/*
 * Backs a day's list of punches. Time-in and time-out rows get edit and delete buttons, and shift,
 * work and absence rows are drawn as a single coloured heading. Editing and adding both open the
 * SupervisorPunch activity for a result, with the punch serialized into the intent. The returned
 * punch is expected back through EditItem, which merges it into the list by ID or appends it,
 * refreshes the list and asks the hosting TimeSheetDay to resize. CancelEdit undoes the IsEdit
 * flag set when the edit button was pressed, and deletion only flags the punch and hides its row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using TextView = Android.Widget.TextView;

namespace ZalroTro.Mobile.Android
{

    public class TimeAdapter : BaseAdapter<Punch>
    {
        /// <summary>
        /// Must be a TimeSheetDay at runtime, because EditItem casts it to one. It also supplies
        /// assets, settings and the activity launcher.
        /// </summary>
        Activity context;
        /// <summary>
        /// Switches row labels to schedule wording and enlarges the time-in and time-out title
        /// text.
        /// </summary>
        bool fromSchedule;
        /// <summary>
        /// This is the caller's list itself, not a copy, so edits, appends and delete flags are
        /// visible through Items.
        /// </summary>
        List<Punch> items;
        /// <summary>
        /// Holds the IsEdit value a punch had before its edit button was last pressed. It is a
        /// single field, so it holds only the most recent edit.
        /// </summary>
        bool editWasSet;

        public TimeAdapter(Activity context, List<Punch> items, bool _fromSchedule = false)
        {
            this.context = context;
            this.items = items;
            fromSchedule = _fromSchedule;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public List<Punch> Items
        {
            get { return this.items; }
        }

        public override Punch this[int position]
        {
            get { return items[position]; }
        }

        /// <summary>
        /// The new punch gets a fresh Guid and is not added to items here. When it comes back
        /// through EditItem, its ID matches nothing and it is appended there.
        /// </summary>
        public void AddItem(DateTime date)
        {
            Punch punch = new Punch();
            punch.PunchType = (int)punchTypeEnum.Normal;
            punch.TimePunch = date;
            punch.ID = Guid.NewGuid();
            punch.IsAdd = true;

            Intent inte = new Intent();
            inte.SetClass(context, typeof(SupervisorPunch));
            inte.PutExtra(Constants.PunchObject, punch.Serialize());
            inte.PutExtra("TopLable", GetItemTitle(punch.PunchType));
            context.StartActivityForResult(inte, 0);
        }

        public void CancelEdit(Punch p)
        {
            // Sets the matching punch's IsEdit back to the value captured by the latest edit
            // click. An unknown ID changes nothing.
            if (items.FirstOrDefault(a => a.ID == p.ID) != null)
            {
                items.FirstOrDefault(a => a.ID == p.ID).IsEdit = editWasSet;
            }
        }

        public void EditItem(Punch p)
        {
            // A matching ID copies time, cost centres, job and task onto the listed punch and
            // marks it edited. No match appends the incoming punch flagged IsAdd.
            if(items.FirstOrDefault(a => a.ID == p.ID) != null)
            {
                items.FirstOrDefault(a => a.ID == p.ID).TimePunch = p.TimePunch;
                items.FirstOrDefault(a => a.ID == p.ID).IsEdit = true;
                items.FirstOrDefault(a => a.ID == p.ID).CostCenter1 = p.CostCenter1;
                items.FirstOrDefault(a => a.ID == p.ID).CostCenter2 = p.CostCenter2;
                items.FirstOrDefault(a => a.ID == p.ID).CostCenter3 = p.CostCenter3;
                items.FirstOrDefault(a => a.ID == p.ID).CostCenter4 = p.CostCenter4;
                items.FirstOrDefault(a => a.ID == p.ID).CostCenter5 = p.CostCenter5;
                items.FirstOrDefault(a => a.ID == p.ID).Job = p.Job;
                items.FirstOrDefault(a => a.ID == p.ID).Task = p.Task;
                // An empty note never clears an existing one: editing a punch noted "late" with a
                // blank note keeps "late".
                if (!string.IsNullOrEmpty (p.Note)) {
                    items.FirstOrDefault(a => a.ID == p.ID).Note = p.Note;
                }
            }
            else
            {
                p.IsAdd = true;
                items.Add(p);
            }
            // Both steps run on either branch, so appended rows are drawn and the host's list
            // height is recomputed from the changed items.
            this.NotifyDataSetChanged();
            ((TimeSheetDay)context).ResetTimeHeight(items);
        }

        public Punch GetItemAtPosition(int position)
        {
            return items[position];
        }

        /// <summary>
        /// The position doubles as the ID, so an ID is not tied to a punch and is not stable across
        /// list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        string GetTimeFormat(DateTime d) {
            // Formats with the stored hour-format setting, which is read from settings on every
            // call.
            return TimeTools.GetTimeFormat(d, Helper.RetrieveSettings(context, Constants.SettingHourFormat));
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is never recycled for the five handled punch types. Each call inflates a
            // new row, so click handlers attach to fresh buttons and don't pile up.
            var item = items[position];
            View view = convertView;

            // The font asset is loaded again for every row drawn.
            Typeface iconfont = Typeface.CreateFromAsset(context.Assets, "fonts/Cera.otf");
            // Time-out and time-in rows go through the same steps but use separate layouts with
            // their own view IDs; the start layout's IDs end in Start.
            if (item.PunchType == (int)punchTypeEnum.TimeOut) // end time
            {          
                view = context.LayoutInflater.Inflate(Resource.Layout.TimeSheetDayCell, parent, false);
                view.FindViewById<TextView>(Resource.Id.timeLabel).SetTypeface(iconfont, TypefaceStyle.Normal);
                // The note icon shows only when the punch has a note, and the confirm icon shows
                // when the punch is being edited or was edited.
                view.FindViewById<TextView>(Resource.Id.journalMessage).SetTypeface(iconfont, TypefaceStyle.Normal);              if (string.IsNullOrEmpty(item.Note))
                {
                    view.FindViewById<ImageView>(Resource.Id.imageSent).Visibility = ViewStates.Gone;
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.imageSent).Visibility = ViewStates.Visible;
                }

                if (item.IsEdit || item.IsEdited)
                {
                    view.FindViewById<ImageView>(Resource.Id.imageConfirm).Visibility = ViewStates.Visible;
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.imageConfirm).Visibility = ViewStates.Gone;
                }

                // Without the Edit right on TimeSheetDay for the current role, both buttons are
                // hidden and no handlers are attached.
                if (!Helper.IsAuthorizedWithAction(typeof(TimeSheetDay).Name, "Edit", GlobalContext.PresentationManager.RoleRights))
                {
                    view.FindViewById<Button>(Resource.Id.buttonEdit).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.buttonDelete).Visibility = ViewStates.Gone;
                } else {
                    // Non-focusable buttons let the list row itself keep receiving item clicks.
                    view.FindViewById<Button>(Resource.Id.buttonEdit).Focusable = false;
                    view.FindViewById<Button>(Resource.Id.buttonEdit).Click += delegate
                    {
                        Helper.Debounce(new Action(() => {
                            // IsEdit is set before the editor opens. CancelEdit restores its
                            // earlier value if the edit is abandoned.
                            editWasSet = item.IsEdit;
                            item.IsEdit = true;
                            ShowDialog(item);
                        }), 350);
                    };

                    view.FindViewById<Button>(Resource.Id.buttonDelete).Focusable = false;
                    view.FindViewById<Button>(Resource.Id.buttonDelete).Click += delegate
                        {
                            Helper.Debounce(new Action(() => {
                                // Delete only flags the punch and hides the row with Invisible,
                                // which keeps its space. The item stays in items, and the flag
                                // makes later redraws hidden too.
                                item.IsDelete = true;
                                view.Visibility = ViewStates.Invisible;
                            }), 350);
                    };
                }
            }
            else if (item.PunchType == (int)punchTypeEnum.Normal) // Time In
            {                  
                view = context.LayoutInflater.Inflate(Resource.Layout.TimeSheetDayCellStart, parent, false);

                view.FindViewById<TextView> (Resource.Id.timeLabel).SetTypeface (iconfont, TypefaceStyle.Normal);
                view.FindViewById<TextView> (Resource.Id.journalMessage).SetTypeface (iconfont, TypefaceStyle.Normal);

                if (string.IsNullOrEmpty(item.Note))
                {
                    view.FindViewById<ImageView>(Resource.Id.imageSentStart).Visibility = ViewStates.Gone;
                }

                if (item.IsEdit || item.IsEdited)
                {
                    view.FindViewById<ImageView>(Resource.Id.imageConfirmStart).Visibility = ViewStates.Visible;
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.imageConfirmStart).Visibility = ViewStates.Gone;
                }

                if (!Helper.IsAuthorizedWithAction(typeof(TimeSheetDay).Name, "Edit", GlobalContext.PresentationManager.RoleRights))
                {
                    view.FindViewById<Button>(Resource.Id.buttonEditStart).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.buttonDeleteStart).Visibility = ViewStates.Gone;
                } else {
                    view.FindViewById<Button>(Resource.Id.buttonEditStart).Focusable = false;
                    view.FindViewById<Button>(Resource.Id.buttonEditStart).Click += delegate
                    {
                        Helper.Debounce(new Action(() => {
                            // Follows the same capture-then-edit order as the time-out row and
                            // shares the one editWasSet field.
                            editWasSet = item.IsEdit;
                            item.IsEdit = true;
                            ShowDialog(item);
                        }), 350);
                    };

                    view.FindViewById<Button>(Resource.Id.buttonDeleteStart).Focusable = false;
                    view.FindViewById<Button>(Resource.Id.buttonDeleteStart).Click += delegate
                    {
                        Helper.Debounce(new Action(() => {
                            item.IsDelete = true;
                            view.Visibility = ViewStates.Invisible;
                        }), 350);
                    };
                }
            }
            else if (item.PunchType == (int)punchTypeEnum.Shift)
            {
                // Shift, work and absence rows differ only in label colour and return at once, so
                // they get no time text, no buttons and no delete hiding.
                view = context.LayoutInflater.Inflate(Resource.Layout.TimeSheetDayCellShift, parent, false);
                var totalTimeTitle = view.FindViewById<TextView>(Resource.Id.shiftLabel);
                totalTimeTitle.Text = GetItemTitle(item.PunchType);
                totalTimeTitle.SetTextColor(context.Resources.GetColor(Resource.Color.purpleTotal));
                totalTimeTitle.SetTypeface(iconfont, TypefaceStyle.Normal);
                totalTimeTitle.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 20);
                return view;
            }
            else if (item.PunchType == (int)punchTypeEnum.Work)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.TimeSheetDayCellShift, parent, false);
                var totalTimeTitle = view.FindViewById<TextView>(Resource.Id.shiftLabel);
                totalTimeTitle.Text = GetItemTitle(item.PunchType);
                totalTimeTitle.SetTextColor(context.Resources.GetColor(Resource.Color.turquoiseTotal));
                totalTimeTitle.SetTypeface(iconfont, TypefaceStyle.Normal);
                totalTimeTitle.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 20);
                return view;
            }
            else if (item.PunchType == (int)punchTypeEnum.Absence)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.TimeSheetDayCellShift, parent, false);
                var totalTimeTitle = view.FindViewById<TextView>(Resource.Id.shiftLabel);
                totalTimeTitle.Text = GetItemTitle(item.PunchType);
                totalTimeTitle.SetTextColor(context.Resources.GetColor(Resource.Color.orangeTotal));
                totalTimeTitle.SetTypeface(iconfont, TypefaceStyle.Normal);
                totalTimeTitle.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 20);
                return view;
            }

            // Of the handled types, only time-in and time-out rows reach here. The title comes
            // from GetItemTitle and the time from the punch's TimePunch.
            view.FindViewById<TextView>(Resource.Id.timeLabel).Text = GetItemTitle(item.PunchType);

            if (fromSchedule) {
                view.FindViewById<TextView>(Resource.Id.timeLabel).SetTypeface(iconfont, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.timeLabel).SetTextSize (global::Android.Util.ComplexUnitType.Sp, 20);
            }

            view.FindViewById<TextView>(Resource.Id.journalMessage).Text = GetTimeFormat(item.TimePunch);

            // Reapplies the hidden state when a deleted row is redrawn, since each call builds a
            // new view.
            if (item.IsDelete)
            {
                view.Visibility = ViewStates.Invisible;
            }

            return view;
        }

        private void ShowDialog(Punch item)
        {
            Intent inte = new Intent();
            inte.SetClass(context, typeof(SupervisorPunch));
            inte.PutExtra(Constants.PunchObject, item.Serialize());
            inte.PutExtra("TopLable", GetItemTitle(item.PunchType));
            context.StartActivityForResult(inte, 0);
        }

        private string GetItemTitle(int punchType)
        {
            // Schedule wording maps Normal to "Start Time", TimeOut to "End Time" and Shift to "No
            // Schedule". Any type not listed falls through to an empty string.
            if (fromSchedule)
            {
                if (punchType == (int)punchTypeEnum.Normal) // start time
                {
                    return "Start Time";
                }

                if (punchType == (int)punchTypeEnum.TimeOut) // end time
                {
                    return "End Time";
                }

                if (punchType == (int)punchTypeEnum.Shift)
                {
                    return "No Schedule";
                }

                if (punchType == (int)punchTypeEnum.Work)
                {
                    return "Work";
                }

                if (punchType == (int)punchTypeEnum.Absence)
                {
                    return "Absence";
                }
            }
            else
            {
                // Outside the schedule, every type except TimeOut is labelled "Time In", including
                // shift, work and absence.
                if (punchType == (int)punchTypeEnum.TimeOut)
                {
                    return "Time Out";
                }

                return "Time In";
            }

            return "";
        }

    }
}
