/*
 * Lets a supervisor pick employees from a searchable list and post an In, Out or Transfer punch
 * for all of them at once. The activity fills the list through EmployeeListAdapter, which it
 * builds from the search box text and a saved search-by field. That field is chosen from a popup
 * built on SearchByListAdapter and stored with Helper.SaveSetting. Each punch button checks that
 * something is selected, then opens SupervisorEmployeePunchDetail for a result; OnActivityResult
 * hands the returned extras to Punch. Punch reads the selection, calls the clock web service on a
 * thread-pool thread and reports the server's message or the exception text on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Classes;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "SupervisorEmployeeListPunch", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupervisorEmployeeListPunch : Activity
    {
        /// <summary>
        /// Search-by popup, kept between clicks so the same button can close it while it is
        /// showing; null until the button is first tapped.
        /// </summary>
        PopupWindow popup;

        /// <summary>
        /// Reads the adapter currently on the list. SearchEmployee swaps in a new adapter on every
        /// search, so this always reflects the adapter built by the most recent search.
        /// </summary>
        int[] GetSelectedEmployees()
        {
            var listview = FindViewById<ListView>(Resource.Id.listview_employees);
            var employees = (EmployeeListAdapter)listview.Adapter;
            return employees.GetSelected();
        }

        /// <summary>
        /// Posts one punch for every selected employee, using the values returned by the detail
        /// screen. The selection is read here on the UI thread before the work item is queued, so
        /// the background code never reads from the list view.
        /// </summary>
        void Punch(string dateTime, string costCenter1, string costCenter2, string Costcenter3, string costCenter4, string costCenter5, string job, string task, string punchType, string details, string note)
        {
            var selected = GetSelectedEmployees();
            // Created before the work item starts; both the error path and the success path
            // dismiss it through SafelyDismissDialog on the UI thread.
            var _progressDialog = new ZalroTro.Mobile.Android.UI.Tools.Overlays.CustomProgressDialog(this, "Posting Data to Server...");

            // The web call runs on a pool thread so the network request does not block the UI
            // thread; anything that touches views goes back through RunOnUiThread.
            ThreadPool.QueueUserWorkItem(delegate
            {
                string message;
                try
                {
                var service = new WebService.ZalroTroMobileService.ClockService();
                // DateTime.Parse sits inside the try, so an unparsable or null DateTime extra ends
                // in the error box rather than escaping the work item. The punch type string goes
                // through GetPunchType, so "Transfer" is sent as 4.
                message = service.SupervisorPunchWithNote(
                ZalroTro.Mobile.Shared.GlobalContext.UserName,
                ZalroTro.Mobile.Shared.GlobalContext.Password,
                ZalroTro.Mobile.Shared.GlobalContext.UserType,
                "0",
                selected,
                DateTime.Parse(dateTime),
                GetPunchType(punchType),
                costCenter1,
                costCenter2,
                Costcenter3,
                costCenter4,
                costCenter5,
                job,
                task,
                "0",
                5,
                details,
                note
            );
                }
                catch (Exception ex)
                {
                    // The exception text is shown to the user unchanged. The return afterwards
                    // skips the success box, because message was never assigned.
                    RunOnUiThread(() =>
                    {
                        ZalroTro.Mobile.Android.UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);
                        // Declared as null first so the OK lambda can refer to the box it belongs
                        // to. The variable is assigned before Show, so it is set by the time OK is
                        // tapped.
                        CustomMessageBox errorbox = null;
                        errorbox = new CustomMessageBox(this, "Punch Confirmation", ex.Message, CustomMessageBox.MessageType.Error, showCancelButton: false, okEvent: () =>
                        {
                            errorbox.Close();
                        });
                        errorbox.Show();
                    });
                    return;
                }
                RunOnUiThread(() =>
                {
                    ZalroTro.Mobile.Android.UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);

                    CustomMessageBox messagebox = null;
                    // Shows whatever string the service returned, styled as a success.
                    messagebox = new CustomMessageBox(this, "Punch Confirmation", message, CustomMessageBox.MessageType.Success, showCancelButton: false, okEvent: () =>
                    {
                        messagebox.Close();
                    }
                           );
                    messagebox.Show();
                });
            });

        }

        /// <summary>
        /// Rebuilds the employee list from the current search text and the saved search-by field.
        /// It replaces the whole adapter rather than filtering the old one, then calls
        /// ResetSelected on the new one.
        /// </summary>
        void SearchEmployee()
        {
            var search = FindViewById<EditText>(Resource.Id.edittext_search);
            var listview = FindViewById<ListView>(Resource.Id.listview_employees);
            listview.Adapter = new EmployeeListAdapter(this, true, false, search.Text, Helper.RetrieveSettings(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy));
            var employees = (EmployeeListAdapter)listview.Adapter;
            employees.ResetSelected();
        }

        /// <summary>
        /// All three punch buttons start the detail screen with request code 0, so the code is not
        /// checked here. A result other than Ok posts nothing. Details is always "Supervisor", and
        /// any extra the detail screen did not set arrives as null.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                Punch(
                      data.GetStringExtra("DateTime"),
                      data.GetStringExtra("CostCenter1"),
                      data.GetStringExtra("CostCenter2"),
                      data.GetStringExtra("CostCenter3"),
                      data.GetStringExtra("CostCenter4"),
                      data.GetStringExtra("CostCenter5"),
                      data.GetStringExtra("Job"),
                      data.GetStringExtra("Task"),
                      data.GetStringExtra("PunchType"),
                    "Supervisor",
                      data.GetStringExtra("Note")
                );
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before the FindViewById calls below, since they look up views
            // inside it.
            SetContentView(Resource.Layout.SupervisorEmployeeListPunch);

            var search = FindViewById<EditText>(Resource.Id.edittext_search);
            var listview = FindViewById<ListView>(Resource.Id.listview_employees);
            listview.Adapter = new EmployeeListAdapter(this, true, false, search.Text, Helper.RetrieveSettings(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy));
            listview.FindFocus();
            // Keeps the keyboard from opening for the search box when the screen first appears.
            Window.SetSoftInputMode(SoftInput.StateHidden);
            // Turns the keyboard's action key into a Search key and switches off suggestions for
            // the search box.
            search.ImeOptions = global::Android.Views.InputMethods.ImeAction.Search;
            search.SetRawInputType(global::Android.Text.InputTypes.TextFlagNoSuggestions);
            // Every editor action hides the keyboard and is marked handled, but only the Search
            // action rebuilds the list.
            search.EditorAction += (sender, e) =>
            {
                if (e.ActionId == global::Android.Views.InputMethods.ImeAction.Search)
                {
                    SearchEmployee();
                }
                global::Android.Views.InputMethods.InputMethodManager inputManager = (global::Android.Views.InputMethods.InputMethodManager)this.GetSystemService(global::Android.Content.Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(search.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                e.Handled = true;
            };

            var searchBtn = FindViewById<ImageButton>(Resource.Id.searchBtn);
            searchBtn.Click += (object sender, EventArgs e) =>
            {
                // Each button here passes its work to Helper.Debounce with the same delay argument
                // of 350.
                Helper.Debounce(() => SearchEmployee(), 350);
            };

            var searchByButton = FindViewById<Button>(Resource.Id.search_by_btn);
            searchByButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // The button toggles: a second tap while the popup is showing closes it
                    // instead of building a new one.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                    }
                    else
                    {
                        global::Android.Graphics.Point size = new global::Android.Graphics.Point();
                        Display display = WindowManager.DefaultDisplay;
                        display.GetSize(size);

                        View viewPopUp = LayoutInflater.Inflate(Resource.Layout.SearchByPopup, null);
                        // Fixed 400 by 500 pixel popup. It is focusable and touchable outside, so
                        // a tap outside closes it.
                        popup = new PopupWindow(viewPopUp, 400, 500, true);
                        popup.Focusable = true;
                        popup.OutsideTouchable = true;
                        popup.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.White));
                        var searchListView = popup.ContentView.FindViewById<ListView>(Resource.Id.listview_items);
                        // The string overload builds the fixed search-by choices and receives the
                        // saved setting as its selected value.
                        searchListView.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy), true);
                        searchListView.ItemsCanFocus = false;
                        // The chosen field is saved before SearchEmployee runs, because
                        // SearchEmployee reads the setting back when it builds the new adapter.
                        searchListView.ItemClick += (sender, e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                var itemsListView = popup.ContentView.FindViewById<ListView>(Resource.Id.listview_items);
                                var group = ((SearchByListAdapter)itemsListView.Adapter).GetItemAtPosition(e.Position);
                                Helper.SaveSetting(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy, group);
                                SearchEmployee();
                                popup.Dismiss();
                            }, 350);
                        };
                        // Shifted 20 pixels right and pulled up by the search button's height plus
                        // 15. For example, a 96-pixel button gives a y offset of -111.
                        popup.ShowAsDropDown(searchByButton, 20, -(searchBtn.Height + 15));
                    }
                }, 350);
            };

            // Each punch button follows the same pattern. An empty selection gets an error box.
            // Otherwise the detail screen opens with TopLable set to the punch kind ("In" here),
            // and the result arrives in OnActivityResult.
            var punchInBtn = FindViewById<Button>(Resource.Id.punchInBtn);
            punchInBtn.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    if (!GetSelectedEmployees().Any())
                    {
                        CustomMessageBox messagebox = null;
                        messagebox = new CustomMessageBox(this, "Employee Selection", "Please Select an Employee.", CustomMessageBox.MessageType.Error, showCancelButton: false, okEvent: () =>
                        {
                            messagebox.Close();
                        }
                               );
                        messagebox.Show();
                        return;
                    }
                    var intent = new Intent();
                    intent.SetClass(this, typeof(SupervisorEmployeePunchDetail));
                    intent.PutExtra("TopLable", "In");
                    StartActivityForResult(intent, 0);
                }, 350);
            };

            // Same flow as the In button, with TopLable "Out".
            var punchOutBtn = FindViewById<Button>(Resource.Id.punchOutBtn);
            punchOutBtn.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    if (!GetSelectedEmployees().Any())
                    {
                        CustomMessageBox messagebox = null;
                        messagebox = new CustomMessageBox(this, "Employee Selection", "Please Select an Employee.", CustomMessageBox.MessageType.Error, showCancelButton: false, okEvent: () =>
                        {
                            messagebox.Close();
                        }
                               );
                        messagebox.Show();
                        return;
                    }
                    var intent = new Intent();
                    intent.SetClass(this, typeof(SupervisorEmployeePunchDetail));
                    intent.PutExtra("TopLable", "Out");
                    StartActivityForResult(intent, 0);
                }, 350);

            };

            // Same flow, with TopLable "Transfer".
            var transferBtn = FindViewById<Button>(Resource.Id.transferBtn);
            transferBtn.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    if (!GetSelectedEmployees().Any())
                    {
                        CustomMessageBox messagebox = null;
                        messagebox = new CustomMessageBox(this, "Employee Selection", "Please Select an Employee.", CustomMessageBox.MessageType.Error, showCancelButton: false, okEvent: () =>
                        {
                            messagebox.Close();
                        }
                               );
                        messagebox.Show();
                        return;
                    }
                    var intent = new Intent();
                    intent.SetClass(this, typeof(SupervisorEmployeePunchDetail));
                    intent.PutExtra("TopLable", "Transfer");
                    StartActivityForResult(intent, 0);
                }, 350);
            };
        }

        /// <summary>
        /// Maps the punch type string to the numeric code sent to the service: "In" gives 0, "Out"
        /// 1 and "Transfer" 4. The default label shares the "In" case, so null, an empty string or
        /// a differently cased value such as "out" also yields 0.
        /// </summary>
        private int GetPunchType(string Type)
        {
            switch (Type)
            {
                default:
                case "In":
                    {
                        return 0;
                    }

                case "Out":
                    {
                        return 1;
                    }
                case "Transfer":
                    {
                        return 4;
                    }
            }
        }

    }

    /// <summary>
    /// Supplies rows for the search-by popup (searchBy true) or for a group-by list (searchBy
    /// false). The flag picks which static view cache GetView uses and which item text gets
    /// highlighted.
    /// </summary>
    public class SearchByListAdapter : BaseAdapter<string>
    {
        private string _selected;
        private Activity context;
        private List<string> items = new List<string>();
        private bool searchBy;

        /// <summary>
        /// Uses the caller's list as is and replaces the static group-by cache, so rows cached by
        /// an earlier group-by adapter are dropped.
        /// </summary>
        public SearchByListAdapter(Activity context, List<string> items, bool searchBy = false)
        {
            this.context = context;
            this.items = items;
            this.searchBy = searchBy;
            groupByDictionary = new Dictionary<int, View>();
        }

        /// <summary>
        /// Builds the fixed search-by choices, appending the first cost center label only when it
        /// is non-empty, which gives six or seven items. It also replaces the static search-by
        /// cache.
        /// </summary>
        public SearchByListAdapter(Activity context, string selected, bool searchBy = true)
        {
            this.context = context;
            _selected = selected;
            this.searchBy = searchBy;
            searchByDictionary = new Dictionary<int, View>();

            items.Add("All");
            items.Add("Employee #");
            items.Add("Name");
            items.Add("First");
            items.Add("Last");
            items.Add("Job");
            if (!string.IsNullOrEmpty(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable1))
            {
                items.Add(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable1);
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string this[int position]
        {
            get { return items[position]; }
        }

        /// <summary>
        /// Holds the row's title and arrow views while a newly inflated row is filled in.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView Title { get; set; }
            public ImageView Arrow { get; set; }

        }

        /// <summary>
        /// Same lookup as the indexer; the popup's click handler calls it to read the chosen field
        /// name.
        /// </summary>
        public string GetItemAtPosition(int position)
        {
            return items[position];
        }


        /// <summary>
        /// The position doubles as the id, as the items carry no other key.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates each position's row once, caches it by position and returns the cached view on
        /// later calls instead of reusing convertView. The caches are static and keyed only by
        /// position, so a row built for one item list stays in use until a constructor replaces
        /// that cache.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            ViewHolder holder = null;
            if (!this.searchBy)
            {
                if (!groupByDictionary.ContainsKey(position))
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.ListAdapter_GroupBy, null);
                    holder = new ViewHolder();
                    holder.Title = convertView.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.Arrow = convertView.FindViewById<ImageView>(Resource.Id.listitem_arrow);
                    holder.Title.Text = item;
                    // In group-by mode, the row whose text is "None" gets a visible arrow and a
                    // blue title.
                    if (item.Equals("None"))
                    {
                        holder.Arrow.Visibility = ViewStates.Visible;
                        holder.Title.SetTextColor(global::Android.Graphics.Color.ParseColor("#0288D2"));
                    }
                    holder.Title.SetTypeface(
                        Mobile.Android.Tools.ZalroTroFonts.CeraMedium(),
                        global::Android.Graphics.TypefaceStyle.Normal
                    );
                    groupByDictionary[position] = convertView;
                }
                else
                {
                    convertView = groupByDictionary[position];
                }
            }
            else
            {
                if (!searchByDictionary.ContainsKey(position))
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.ListAdapter_GroupBy, null);
                    holder = new ViewHolder();
                    holder.Title = convertView.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.Arrow = convertView.FindViewById<ImageView>(Resource.Id.listitem_arrow);
                    holder.Title.Text = item;
                    // In search-by mode, the row whose text is "All" gets the arrow and blue
                    // title, whatever value was passed as selected.
                    if (item.Equals("All"))
                    {
                        holder.Arrow.Visibility = ViewStates.Visible;
                        holder.Title.SetTextColor(global::Android.Graphics.Color.ParseColor("#0288D2"));
                    }
                    holder.Title.SetTypeface(
                        Mobile.Android.Tools.ZalroTroFonts.CeraMedium(),
                        global::Android.Graphics.TypefaceStyle.Normal
                    );
                    searchByDictionary[position] = convertView;
                }
                else
                {
                    convertView = searchByDictionary[position];
                }
            }
            return convertView;
        }

        /// <summary>
        /// Shared by every instance of the adapter; each constructor replaces the cache for its own
        /// mode.
        /// </summary>
        public static Dictionary<int, View> groupByDictionary;
        public static Dictionary<int, View> searchByDictionary;
    }
}
