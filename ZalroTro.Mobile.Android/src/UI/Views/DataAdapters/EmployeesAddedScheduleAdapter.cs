/*
 * Shows in a RecyclerView the employees assigned to one schedule entry: each row has the
 * employee's name, the shared schedule time, a color marker and a round photo. The constructor
 * resolves the given employee ids against the employee directory once, in the order of the ids.
 * Binding then reads the resolved list by position.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Widget;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using Presentation = ZalroTro.Presentation.Mobile;

    public class EmployeesAddedScheduleAdapter : RecyclerView.Adapter
    {
        Activity activity;
        List<int> employees;
        string scheduleTime;
        string scheduleColor;
        List<Presentation.EmployeeDirectory> employeeDir;

        public EmployeesAddedScheduleAdapter(Activity activity, List<int> employees, string scheduleTime, string scheduleColor)
        {
            this.activity = activity;
            this.employees = employees;
            this.scheduleTime = scheduleTime;
            this.scheduleColor = scheduleColor;
   
            // Sorting by first name does not change the row order, which follows the employees
            // list. It only decides which entry First returns when several share an ID, and First
            // throws if any id is missing from the directory.
            var directory = ZalroTro.Mobile.Android.Fragments.EmployeeDirectory.GetList().OrderBy(x => x.FirstName).ToList();
            
            employeeDir = new List<Presentation.EmployeeDirectory>();
            // One entry is added per id, so a duplicate id appears as two rows.
            foreach (var item in employees)
            {
                employeeDir.Add(directory.First((a) => a.EmployeeID == item));
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(global::Android.Views.ViewGroup parent, int viewType)
        {
            var ItemView = activity.LayoutInflater.Inflate(Resource.Layout.addemployee_schedule_item, null);
            var viewHolder = new EmployeesAddedScheduleAdapterViewHolder(ItemView);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var employee = employeeDir[position];
            var holder = viewHolder as EmployeesAddedScheduleAdapterViewHolder;

            holder.NameTV.Text = employee.FirstName + " " + employee.LastName;
            holder.TimeTV.Text = scheduleTime;
            // The cast requires the color view's background to be a GradientDrawable.
            GradientDrawable drawable = (GradientDrawable)holder.ColorView.Background;
            // scheduleColor is a hex value without the '#', so "FF0000" becomes "#FF0000". A null
            // or empty value falls back to a fixed color, and a malformed value makes ParseColor
            // throw.
            if (!string.IsNullOrEmpty(scheduleColor))
            {
                drawable.SetColor(Color.ParseColor("#" + scheduleColor));
            }
            else
            {
                drawable.SetColor(Color.ParseColor("#0288D2"));
            }
            Resources res = activity.Resources;
            // When the employee has no image bytes, the bundled user drawable is used instead. The
            // chosen bitmap is then cropped to a circle.
            Bitmap src = employee.Image == null ? BitmapFactory.DecodeResource(res, Resource.Drawable.user) : BitmapFactory.DecodeByteArray(employee.Image, 0, employee.Image.Length);
            RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(res, src);
            dr.Circular = true;
            holder.EmpPicture.SetImageDrawable(dr);
            holder.EmpPicture.SetScaleType(ImageView.ScaleType.FitXy);
            holder.NameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.TimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// The count is the number of resolved employees, which matches the number of ids given.
        /// </summary>
        public override int ItemCount => employeeDir.Count;
    }
}
