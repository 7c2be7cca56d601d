/*
 * Prints a flow document template straight to the printer with no preview. The constructor loads
 * the template, applies page width and padding, sets the data as DataContext and lets an optional
 * renderer add content. Print then sends the result as many times as the configured copy count.
 */
using System;
using System.Linq;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Packaging;
using System.IO.Packaging;
using System.Windows.Xps;
using OralSystem.Helpers;


namespace OralSystem.Print
{
    public class PrintNoWindow
    {
        private readonly FlowDocument m_doc;
        public PrintNoWindow(string strTmplName, object data, PrintPreviewWindowSetting pageSetting, IDocumentRenderer renderer = null)
        {
            m_doc = LoadDocumentAndRender(strTmplName, data, pageSetting, renderer);
        }

        public FlowDocument LoadDocumentAndRender(string strTmplName, object data, PrintPreviewWindowSetting pageSetting, IDocumentRenderer renderer = null)
        {
            FlowDocument fd = null;

            try
            {
                fd = System.Windows.Application.LoadComponent(new Uri(strTmplName, UriKind.RelativeOrAbsolute)) as FlowDocument;

                if (pageSetting != null)
                {
                    // A zero padding is replaced by 50 on the caller's setting object itself, so
                    // the same object passed again keeps 50.
                    if (pageSetting.PagePadding == 0) pageSetting.PagePadding = 50;

                    // A width of zero or less leaves the template's own page width.
                    if (pageSetting.PageWidth > 0)
                        fd.PageWidth = pageSetting.PageWidth;

                    fd.PagePadding = new Thickness(pageSetting.PagePadding);
                }

                // The data context is set before the renderer runs, so the renderer works on a
                // document whose bindings already have their source.
                fd.DataContext = data;

                if (renderer != null)
                    renderer.Render(fd, data);
            }
            catch (Exception e)
            {
                // Errors are only logged, so the method may return null or a partly prepared
                // document.
                LogHelper.CreateLog("PrintPreviewWindow --> LoadDocumentAndRender", e);
            }

            return fd;
        }

        public void Print()
        {
            // A template that failed to load has been logged; there is nothing to print.
            if (m_doc == null) return;

            PrintDialog printDialog = new PrintDialog();

            SqlConstructor.Sqlite3Helper helper = new SqlConstructor.Sqlite3Helper(SoyaAppConfig.ConfigDBFilePath);

            int printCount = 1;
            try
            {
                // The copy count comes from the configuration database's print setting for charge.
                // A missing value or a failed read leaves one copy, and a count of zero or less
                // prints nothing.
                printCount = Convert.ToInt32(helper.GetScalar(string.Format("select pagecount from printsetting where subject = '{0}'", "charge"), null).ToString());
            }
            catch (Exception)
            {
            }

            for (int i = 0; i < printCount; i++)
            {
                // PrintDocument sends the pages to the default printer without showing the dialog.
                printDialog.PrintDocument(((IDocumentPaginatorSource)m_doc).DocumentPaginator, "");
            }
        }
    }
}
