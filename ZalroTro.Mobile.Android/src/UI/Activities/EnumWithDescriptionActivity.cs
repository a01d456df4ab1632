/*
 * Shows a pick list of enum values passed as JSON in the launching intent, with a "None" entry
 * placed first, and returns the chosen value to the caller. OnCreate first shows a progress
 * layout, then, inside the helper and logging wrapper, switches to the real layout, reads the
 * "EnumWithDescriptionList" and "TopLable" extras and wires up the list. Tapping a row ends the
 * activity with Result.Ok, while the search button ends it without setting a result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "EnumWithDescriptionActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class EnumWithDescriptionActivity : Activity
    {
        /// <summary>
        /// Start and finish entries are turned off, so this logger only records what CatchAndLog
        /// reports, with the serialized saved state attached as context.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger(nameof(EnumWithDescriptionActivity)) { LogStart = false, LogFinish = false };
        /// <summary>
        /// Set in OnCreate and read by the click handler to turn a row position into its item.
        /// </summary>
        private EnumWithDescriptionAdapter adapter;
        private TextView _txtTopLable;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Stays on screen until the wrapped block replaces it with the picker layout.
            SetContentView(Resource.Layout.Progress);

            Helper.ActionWrapper(this, () => _logger.CatchAndLog($"{nameof(EnumWithDescriptionActivity)}.{nameof(OnCreate)}", new { savedInstanceState = savedInstanceState?.Serializable() }, () =>
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EnumWithDescription);
                var enumWithDescriptions = JsonConvert.DeserializeObject<List<EnumWithDescription>>(Intent.GetStringExtra("EnumWithDescriptionList"));

                var btnCancel = FindViewById<ImageButton>(Resource.Id.btnCancel);
                var btnSearch = FindViewById<Button>(Resource.Id.btnSearch);
                var btnSave = FindViewById<Button>(Resource.Id.btnSave);
                var listView = FindViewById<ListView>(Resource.Id.listView);
                var searchLay = FindViewById<RelativeLayout>(Resource.Id.search_layout);
                // The search panel is hidden, so btnSearch only closes the screen.
                searchLay.Visibility = global::Android.Views.ViewStates.Gone;

                _txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLabel);
                _txtTopLable.Text = Intent.GetStringExtra("TopLable");

                _txtTopLable.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
                btnSearch.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);

                btnSearch.Click += (a, b) =>
                {
                    Helper.Debounce(() => Finish());
                };

                // Id -1 marks "no choice"; for an incoming list [A, B] the adapter holds [None, A,
                // B], so position 0 returns None and position 1 returns A.
                var none = new EnumWithDescription { Description = "None", Name = "None", Id = -1 };
                var list = new List<EnumWithDescription> { none };
                list.AddRange(enumWithDescriptions);

                adapter = new EnumWithDescriptionAdapter(this, list);
                listView.Adapter = adapter;
                listView.ItemClick += ListView_ItemClick;
            }));
        }


        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var item = adapter.GetItemAtPosition(e.Position);
                var itemWithLabel = new Intent();
                itemWithLabel.PutExtra("type", JsonConvert.SerializeObject(item));
                // The heading text is returned alongside the item, so the caller can tell which
                // field the choice belongs to.
                itemWithLabel.PutExtra("typeToChange", _txtTopLable.Text);
                SetResult(Result.Ok, itemWithLabel);
                Finish();
            });
        }
    }
}
