/*
 * Holds the basic employee fields that DayStatusDetail and EmployeeCollection refer to.
 */
namespace ZalroTro.Presentation.Mobile
{
	public class Employee
	{
		public int EmployeeID{ get; set; }
		public string Name { get; set; }
		public string EmployeeNumer{ get; set; }
		public string CostCenter1{ get; set; }
		public string Job{ get; set; }
	}
}
