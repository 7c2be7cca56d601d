/*
 * Page width and uniform padding for the print loaders; a zero width keeps the template's width,
 * and a zero padding becomes 50.
 */
namespace OralSystem.Print
{
    public class PrintPreviewWindowSetting
    {
        public double PageWidth { get; set; }
        public double PagePadding { get; set; }
    }
}
