/*
 * Caches the four views of one addemployee_schedule_item row, found once when the row is created.
 * This way EmployeesAddedScheduleAdapter's OnBindViewHolder only sets the text, color and image.
 * The adapter recolors ColorView through its background, which it casts to a GradientDrawable.
 */
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class EmployeesAddedScheduleAdapterViewHolder: global::Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        public TextView TimeTV { get; set; }
        public TextView NameTV { get; set; }
        public View ColorView { get; set; }
        public ImageView EmpPicture { get; set; }

        public EmployeesAddedScheduleAdapterViewHolder(View itemView) : base(itemView)
        {
            TimeTV = itemView.FindViewById<TextView>(Resource.Id.employees_add_schedule_time);
            NameTV = itemView.FindViewById<TextView>(Resource.Id.employees_add_schedule_employee_name);
            ColorView = itemView.FindViewById<View>(Resource.Id.employees_add_schedule_color);
            EmpPicture = itemView.FindViewById<ImageView>(Resource.Id.employees_add_schedule_picture);     
        }
    }
}
