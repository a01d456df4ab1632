/*
 * Sorts expenses, requests or absences and splits them into one list per status, keyed by the
 * status value. Each method relies on its sort to place equal statuses next to each other. A new
 * list starts whenever an item's status differs from the previous item's, so each key is added
 * only once and Dictionary.Add never meets a duplicate. Empty input gives an empty dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class ApproveRequestsHelper
    {

        public Dictionary<int, List<EmployeeExpense>> GetExpenseSortedData(List<EmployeeExpense> values)
        {
            Dictionary<int, List<EmployeeExpense>> tmp = new Dictionary<int, List<EmployeeExpense>>();

            var tmpOthers = new List<EmployeeExpense>();
            int previous = -1;
            // Groups appear in the order Pending, Incomplete, Approved, then the other statuses by
            // value; within a group the newest date comes first, ties broken by ID.
            foreach (var item in values.OrderBy(a => (a.Status == (int)Constants2.Statuses.Pending) ? 1 : (a.Status == (int)Constants2.Statuses.Incomplete) ? 2 : (a.Status == (int)Constants2.Statuses.Approved)? 3 : 4).ThenBy(a => a.Status).ThenByDescending(b => b.Date).ThenBy(a => a.EmployeeExpenseId).ToList())
            {
                // previous starts at -1 so that the first item opens a group. Example: Approved,
                // Pending, Pending sorts to Pending, Pending, Approved, which gives a Pending list
                // of two, then an Approved list of one.
                if (item.Status != previous)
                {
                    tmpOthers = new List<EmployeeExpense>();
                    previous = item.Status;
                    tmp.Add(previous, tmpOthers);
                }
                tmpOthers.Add(item);
            }
            return tmp;
        }

        public Dictionary<int, List<EmployeeRequest>> GetRequestSortedData(List<EmployeeRequest> values)
        {
            Dictionary<int, List<EmployeeRequest>> tmp = new Dictionary<int, List<EmployeeRequest>>();

            var tmpOthers = new List<EmployeeRequest>();
            int previous = -1;
            // Unlike expenses, groups follow the numeric status value in ascending order. Within a
            // status, the newest date comes first, and equal dates are ordered by request ID.
            foreach (var item in values.OrderBy(a => a.Status).ThenByDescending(b => b.Date).ThenBy(c => c.EmployeeRequestId))
            {
                if (item.Status != previous)
                {
                    tmpOthers = new List<EmployeeRequest>();
                    previous = item.Status;
                    tmp.Add(previous, tmpOthers);
                }
                tmpOthers.Add(item);
            }
            return tmp;
        }

        public Dictionary<int, List<EmployeeAbsence>> GetAbsenceSortedData(List<EmployeeAbsence> values)
        {
            Dictionary<int, List<EmployeeAbsence>> tmp = new Dictionary<int, List<EmployeeAbsence>>();

            var tmpOthers = new List<EmployeeAbsence>();
            int previous = -1;
            // Same ordering as requests: status ascending, newest date first, then absence ID.
            foreach (var item in values.OrderBy(a => a.Status).ThenByDescending(b => b.Date).ThenBy(c => c.EmployeeAbsenceId))
            {
                if (item.Status != previous)
                {
                    tmpOthers = new List<EmployeeAbsence>();
                    previous = item.Status;
                    tmp.Add(previous, tmpOthers);
                }
                tmpOthers.Add(item);
            }
            return tmp;
        }
    }
}
