using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace BriteLio.TimeAttendance.Shared.DataHelper
{
    public static class IEnumerableHelper
    {
        /// <summary>
        /// Convertes a linq query to a DataSet. This can be consumed by ssrs
        /// but will not work for multiple tables or query joins use stored procedure instead to return dataset
        /// </summary>
        /// <param name="source">The linq query source</param>
        /// <returns>A Dataset representing the query</returns>
        public static DataSet ToDataSet(this IQueryable source)
        {
            var ds = new DataSet();
            var table = new DataTable();

            //Dynamically the columns and data
            foreach (var obj in source)
            {
                // Properties come from each element's runtime type, but columns are built only
                // from the first element, so later elements must expose the same property names.
                var type = obj.GetType();
                var info = type.GetProperties();

                // create the columns if we have not yet
                if (table.Columns.Count == 0)
                {
                    foreach (var property in info)
                    {
                        var columnType = property.PropertyType;

                        // nullable columns
                        if (columnType.IsGenericType)
                            columnType = columnType.GetGenericArguments()[0];

                        // Properties typed in the entities namespace get no column. The row loop
                        // below must apply the same test, or assigning by property name fails on a
                        // missing column.
                        if (columnType.Namespace == "BriteLio.TimeAttendance.Entities") { } //datacontext main key so just skip
                        else
                            table.Columns.Add(new DataColumn(property.Name, columnType));
                    }
                }

                // add data
                var newRow = table.NewRow();
                foreach (var property in info)
                {
                    var valueType = property.PropertyType;
                    if (valueType.IsGenericType)
                        valueType = valueType.GetGenericArguments()[0];

                    if (valueType.Namespace == "BriteLio.TimeAttendance.Entities") { } //datacontext main key so just skip
                    else
                    {
                        var cellValue = property.GetValue(obj, null);
                        // A DataRow needs DBNull.Value rather than null to store an empty value.
                        if (cellValue == null)
                            cellValue = System.DBNull.Value;
                        newRow[property.Name] = cellValue;
                    }
                }
                table.Rows.Add(newRow);
            }
            ds.Tables.Add(table);
            return ds;
        }
    }
}
