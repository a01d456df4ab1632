/*
 * Flattens named sections of pay detail items into one list, with a header row before each
 * section's rows. Each header shows the section key and the sum of its items' Amount, which is
 * computed once in the constructor and drawn by a PayHistoryDetailSectionAdapter. A position is
 * resolved by walking the sections in order and subtracting each section's size (Count plus one
 * for the header) until the position falls inside one section.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Services;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;

namespace ZalroTro.Mobile.Android
{
	public class PayHistoryDetailAdapter : BaseAdapter
	{
		const int TypeSectionHeader = 0;
		Dictionary<string, IAdapter> sections = new Dictionary<string, IAdapter>();
        List<string> headerItems = null;
        Dictionary<string, decimal> _sums = null;
        PayHistoryDetailSectionAdapter headers;
        bool _isSupervisro = false;

		public PayHistoryDetailAdapter(Activity actviity, Dictionary<string, IAdapter> s, bool isSupervisor = false)
		{
            _isSupervisro = isSupervisor;
            headerItems = new List<string>();
            _sums = new Dictionary<string, decimal>();
            foreach (var item in s)
			{
                headerItems.Add(item.Key);
                // Every section adapter must be a PayHistoryDetailItemAdapter or the cast throws;
                // an empty section sums to 0.
                _sums.Add(item.Key, ((PayHistoryDetailItemAdapter)item.Value).Items.Sum(a=>a.Amount));
				sections.Add(item.Key, item.Value);
			}
            headers = new PayHistoryDetailSectionAdapter(actviity, headerItems, _sums, _isSupervisro);
		}
        public override int Count
		{
			// Sections of 1 and 4 items give 2 + 5 = 7 rows.
			get { return sections.Values.Sum(adapter => adapter.Count + 1); }
		}
		public override int ViewTypeCount
		{
			get { return 1 + sections.Values.Sum(adapter => adapter.ViewTypeCount); }
		}
        
		public override bool AreAllItemsEnabled()
		{
			return false;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			foreach (var kv in sections)
			{
				var adapter = kv.Value;
				var size = adapter.Count + 1;
				// Position 0 within a section is its header, whose item is the section key string.
				if (position == 0) return kv.Key;
				if (position < size) return adapter.GetItem(position - 1);
				position -= size;
			}
			return null;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override int GetItemViewType(int position)
		{
			int typeOffset = TypeSectionHeader + 1;
			foreach (var kv in sections)
			{
				var adapter = kv.Value;
				int size = adapter.Count + 1;
				if (position == 0) return TypeSectionHeader;
				// The header is type 0; each section's types are offset past earlier sections so a
				// recycled view goes back only to an adapter of the same type.
				if (position < size) return typeOffset + adapter.GetItemViewType(position - 1);
				position -= size;
				typeOffset += adapter.ViewTypeCount;
			}
			return -1;
		}
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            int sectionnum = 0;
            foreach (var kv in sections)
            {
                var adapter = kv.Value;
                var size = adapter.Count + 1;
                if (position == 0)
                    return headers.GetView(sectionnum, convertView, parent);
                if (position < size)
                    return adapter.GetView(position - 1, convertView, parent);
                position -= size;
                sectionnum++;
            }
            return null;
        }

		public override bool IsEnabled(int position)
		{
			return (GetItemViewType(position) != TypeSectionHeader);
		}
	}
}
