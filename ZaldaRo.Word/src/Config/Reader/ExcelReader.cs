/*
 * Reads an Excel workbook into a DataSet with ExcelDataReader, one DataTable per sheet, taking
 * each sheet's first row as column names. ReleaseData is a row shape for release information.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace ZaldaRo.Word.Config.Reader
{
    public class ExcelReader
    {
        DataSet worksheet;
        string excelfile;

        public ExcelReader(string file)
        {
            excelfile =  file;
            // Registers code-page encodings, which ExcelDataReader needs on .NET Core to read
            // legacy .xls files.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Opens the file on every call and keeps the latest result in worksheet.
        /// </summary>
        public DataSet ReadDataSet()
        {
            IExcelDataReader reader;
            using (var stream = File.OpenRead(excelfile))
            {
                reader = ExcelReaderFactory.CreateReader(stream);
                worksheet = reader.AsDataSet(new ExcelDataSetConfiguration()
                {
                    ConfigureDataTable = (IExcelDataReader _) => new ExcelDataTableConfiguration() { UseHeaderRow = true }
                });
            }
            return worksheet;
        }
    }
    public class ReleaseData
    {
        public string App { get;set; }
        public string Release { get; set; }
        public double? Version { get; set; }
        public string LinkName { get; set; }
        public DateTime? ReleaseDate { get; set; }
        public string UpdateLink { get; set; }
    }

}
