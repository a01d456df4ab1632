/*
 * Binds one row per benefit member, either the employee or one of their dependents, and shows a
 * name, a relationship and a membership number. A list of dependent ids fixes the order and number
 * of rows. Each id is resolved against two lookup lists: one holds dependent details and the other
 * holds member numbers. An id of -1 stands for the employee's own row, which is filled from the
 * supervisor flag and the membership number passed in. Rows reuse a view holder kept in the view's
 * Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Resources.Values;
using static ZalroTro.Presentation.Mobile.Enums;
using TimeClockEmployeeDependent = ZalroTro.Mobile.Shared.SwagProxy.TimeClockEmployeeDependent;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters.BenefitsAdapters
{
    public class BenefitsDependentsAdapter : BaseAdapter
    {
        Context _context;
        /// <summary>
        /// Row order and count; each entry is a dependent id, or -1 for the employee's own row.
        /// </summary>
        List<int> _benefitDependents;
        List<BenefitDependendsMember> _memberNumber;
        List<TimeClockEmployeeDependent> _benefitMemberInfo;
        string _selfNumber;
        
        public BenefitsDependentsAdapter(Context context, 
            List<int> benefitDependents,
            List<BenefitDependendsMember> benefitDependendsMembers,
            List<TimeClockEmployeeDependent> benefitDependentObjects, 
            string membershipNumber)
        {
            _context = context;
            _benefitDependents = benefitDependents;
            _memberNumber = benefitDependendsMembers;
            _benefitMemberInfo = benefitDependentObjects;
            _selfNumber = membershipNumber;
        }
        
        /// <summary>
        /// Returns the position itself, boxed as a Java object, rather than a record.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            BenefitsDependentsAdapterViewHolder holder = null;

            // Empty placeholders, filled either by the lookups or by the self-row branch below.
            TimeClockEmployeeDependent employeeDepend = new TimeClockEmployeeDependent();
            BenefitDependendsMember employeeMemberId = new BenefitDependendsMember();

            var dependentId = _benefitDependents[position];

            if (dependentId != -1)
            {
                // First throws InvalidOperationException when nothing matches, so every id other
                // than -1 must appear in both lookup lists.
                employeeDepend = _benefitMemberInfo.Where(x => x.TimeClockEmployeeDependentID == dependentId).First();
                employeeMemberId = _memberNumber.Where(x => x.Id == dependentId).First();
            }
            else
            {
                // Supervisors see the self row labelled with the employee string and everyone else
                // sees the "me" string. LastName is blank, so the displayed name ends in a
                // trailing space (first name + " " + "").
                employeeDepend.FirstName = GlobalContext.IsSupervisor ? BenefitsStrings.Benefits_Employee : BenefitsStrings.Benefits_Me;
                employeeDepend.LastName = "";
                
                employeeMemberId.MemberNumber = _selfNumber;
            }
            
            if (view != null)
            {
                holder = view.Tag as BenefitsDependentsAdapterViewHolder;
            }

            // A new holder and view are made when there is no recycled view, or when its Tag is
            // not this holder type.
            if (holder == null)
            {
                holder = new BenefitsDependentsAdapterViewHolder();
                view = ((Activity)_context).LayoutInflater.Inflate(Resource.Layout.benefits_row_children, null);

                holder.DependentNameTV = view.FindViewById<TextView>(Resource.Id.depend_name_textview);
                holder.RelationshipStatusTV = view.FindViewById<TextView>(Resource.Id.relationship_status_textview);
                holder.MembershipNoTV = view.FindViewById<TextView>(Resource.Id.membership_number_textview);
                view.Tag = holder;
            }

            holder.DependentNameTV.Text = employeeDepend.FirstName + " " + employeeDepend.LastName;
            // A null relationship id gives an empty label; otherwise the numeric id is shown as
            // its DependentRelationShip member name.
            holder.RelationshipStatusTV.Text = (employeeDepend.DependedRelationshipID == null) ? "" :
                Enum.GetName(typeof(DependentRelationShip), (int) employeeDepend.DependedRelationshipID);
            // Interpolation renders a null member number as an empty string.
            holder.MembershipNoTV.Text = $"{employeeMemberId.MemberNumber}";
            holder.DependentNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.RelationshipStatusTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.MembershipNoTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            
            return view;
        }

        public override int Count
        {
            get
            {
                return _benefitDependents.Count;
            }
        }
    }

    class BenefitsDependentsAdapterViewHolder : Java.Lang.Object
    {
        public TextView DependentNameTV { get; set; }
        public TextView MembershipNoTV { get; set; }
        public TextView RelationshipStatusTV { get; set; }
    }
}
