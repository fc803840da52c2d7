// Adapter standing in for the namespace Excel library, handing on to ExcelDataReader.
using System;
using System.Data;
using System.IO;
using System.Text;

namespace Excel
{
    /// <summary>
    /// Declares only AsDataSet and Dispose, whereas the library's IExcelDataReader extends
    /// IDataReader with row-by-row reading members.
    /// </summary>
    public interface IExcelDataReader : IDisposable
    {
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateOpenXmlReader(Stream stream)
        {
            // ExcelDataReader asks for code page 1252, which .NET only has with this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return new Reader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream));
        }

        class Reader : IExcelDataReader
        {
            readonly ExcelDataReader.IExcelDataReader r;
            public Reader(ExcelDataReader.IExcelDataReader r) { this.r = r; }

            public DataSet AsDataSet()
            {
                var set = new DataSet();
                do
                {
                    var table = new DataTable(r.Name);
                    while (r.Read())
                    {
                        while (table.Columns.Count < r.FieldCount)
                            table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                        var row = table.NewRow();
                        for (int i = 0; i < r.FieldCount; i++)
                            row[i] = r.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                    set.Tables.Add(table);
                } while (r.NextResult());
                return set;
            }

            public void Dispose() { r.Dispose(); }
        }
    }
}
