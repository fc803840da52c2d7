using Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;

/// <summary>
/// Reads the first sheet of an .xlsx file into a list of objects; row 0 is the header row.
/// </summary>
public class ExcelTool
{
    DataSet mResultSet;
    public ExcelTool(string excelFile)
    {
        using (FileStream stream = File.Open(excelFile, FileMode.Open, FileAccess.Read))
        using (IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream))
        {
            mResultSet = excelReader.AsDataSet();
        }
    }

    /// <summary>
    /// Returns null when there is no sheet or no rows, and an empty list when there is only a
    /// header.
    /// </summary>
    public List<T> ConvertToList<T>()
    {
        if (mResultSet.Tables.Count < 1)
            return null;
        DataTable mSheet = mResultSet.Tables[0];

        if (mSheet.Rows.Count < 1)
            return null;
        int rowCount = mSheet.Rows.Count;

        List<T> list = new List<T>();

        // Starts at 1 to skip the header row.
        for (int i = 1; i < rowCount; i++)
        {
            var type = typeof(T);
            // T needs a public parameterless constructor, or constructor is null and Invoke throws.
            ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
            T obj = (T)constructor.Invoke(null);

            // Column j maps to the j-th public field in reflection order, so the columns must
            // follow field order and there must be at least as many columns as fields.
            FieldInfo[] fields = type.GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                var field = fields[j];
                var cell = mSheet.Rows[i][j];
                SetTargetField(obj, field.Name, cell);
            }
            list.Add(obj);
        }

        return list;
    }

    /// <summary>
    /// Finds the field by name and converts the cell to its type; an empty cell comes in as DBNull
    /// and gives "" for a string and the type's default for a value type.
    /// </summary>
    private void SetTargetField(object target, string fieldName, object value)
    {
        var type = target.GetType();
        FieldInfo[] fields = type.GetFields();
        foreach (var field in fields)
        {
            if (field.Name == fieldName)
            {
                field.SetValue(target, value is DBNull && field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : Convert.ChangeType(value, field.FieldType));
            }
        }
    }
}
