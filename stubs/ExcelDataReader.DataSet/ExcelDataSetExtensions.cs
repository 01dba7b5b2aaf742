// Stand-in for ExcelDataReader.DataSet (not served): builds a DataSet from an IExcelDataReader's rows,
// one table a sheet, the first row naming the columns when UseHeaderRow is set.
using System;
using System.Data;

namespace ExcelDataReader
{
    public class ExcelDataSetConfiguration
    {
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public class ExcelDataTableConfiguration
    {
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataSetExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            var dataSet = new DataSet();
            do
            {
                bool useHeaderRow = configuration?.ConfigureDataTable?.Invoke(reader)?.UseHeaderRow ?? false;
                var table = new DataTable(reader.Name);
                bool first = true;
                while (reader.Read())
                {
                    if (first)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string name = useHeaderRow ? Convert.ToString(reader.GetValue(i)) : null;
                            table.Columns.Add(string.IsNullOrEmpty(name) ? $"Column{i}" : name, typeof(object));
                        }
                        first = false;
                        if (useHeaderRow) continue;
                    }
                    var row = table.NewRow();
                    for (int i = 0; i < table.Columns.Count && i < reader.FieldCount; i++)
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                    table.Rows.Add(row);
                }
                dataSet.Tables.Add(table);
            } while (reader.NextResult());
            return dataSet;
        }
    }
}
