// Stand-in for Microsoft.Office.Interop.Excel (the Excel host program, which cannot be had here):
// only the types and members that OralSystem.Helpers.ExcelHelper uses. Nothing implements
// Application, so creating Excel fails and the program says that Excel is not installed.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlExcel8 = 56
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public interface Application
    {
        bool Visible { get; set; }

        Workbooks Workbooks { get; }

        Workbook ActiveWorkbook { get; }

        void Quit();
    }

    public interface Workbooks
    {
        Application Application { get; }

        Workbook Add(object template);
    }

    public interface Workbook
    {
        Sheets Worksheets { get; }

        void RefreshAll();

        void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended,
            object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru,
            object textCodepage, object textVisualLayout, object local);

        void Close(object saveChanges);
    }

    public interface Sheets
    {
        object this[object index] { get; }
    }

    public interface Worksheet
    {
        Range get_Range(object cell1, object cell2);
    }

    public interface Range
    {
        Range Cells { get; }

        object Value2 { get; set; }

        Range get_Offset(object rowOffset, object columnOffset);
    }
}
