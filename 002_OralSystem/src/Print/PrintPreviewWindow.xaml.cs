/*
 * Shows a flow document template as a print preview, with buttons to print or save it. The
 * template is loaded and rendered as in PrintNoWindow, or a ready document is passed in. Once the
 * dispatcher is idle, LoadXps paginates it into an in-memory XPS package and hands that to the
 * viewer. The print button sends the flow document itself to the default printer as many times as
 * configured, and the save button prints it through the XPS document writer queue; both close the
 * window afterwards.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Controls;
using System.Printing; //PrintServer, PrintQueueCollection, PrintQueue
using OralSystem.Helpers;

namespace OralSystem.Print
{
    /// <summary>
    /// Interaction logic for PrintPreviewWindow.xaml
    /// </summary>
    public partial class PrintPreviewWindow : Window
    {
        private readonly object m_data;
        private readonly FlowDocument m_doc;

        /// <summary>
        /// Static, so a document can be prepared without a window. It loads the compiled template,
        /// replaces a zero padding with 50 on the caller's setting, applies a positive width, sets
        /// the data context, then runs the renderer. Failures are logged and may leave the result
        /// null.
        /// </summary>
        public static FlowDocument LoadDocumentAndRender(string strTmplName, object data, PrintPreviewWindowSetting pageSetting, IDocumentRenderer renderer = null)
        {
            FlowDocument fd = null;

            try
            {
                fd = System.Windows.Application.LoadComponent(new Uri(strTmplName, UriKind.RelativeOrAbsolute)) as FlowDocument;

                if (pageSetting != null)
                {
                    if (pageSetting.PagePadding == 0) pageSetting.PagePadding = 50;

                    if (pageSetting.PageWidth > 0)
                        fd.PageWidth = pageSetting.PageWidth;

                    fd.PagePadding = new Thickness(pageSetting.PagePadding);
                }

                fd.DataContext = data;

                if (renderer != null)
                    renderer.Render(fd, data);
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("PrintPreviewWindow --> LoadDocumentAndRender", e);
            }

            return fd;
        }

        public PrintPreviewWindow(string strTmplName, object data, PrintPreviewWindowSetting pageSetting, IDocumentRenderer renderer = null)
        {
            InitializeComponent();

            m_data = data;

            m_doc = LoadDocumentAndRender(strTmplName, data, pageSetting, renderer);

            // The conversion is queued at idle priority so the window finishes loading first; with
            // no document the viewer stays empty.
            if (m_doc != null)
                Dispatcher.BeginInvoke(new LoadXpsMethod(LoadXps), DispatcherPriority.ApplicationIdle);
        }

        public PrintPreviewWindow(FlowDocument fd)
        {
            InitializeComponent();

            m_doc = fd;

            if (m_doc != null)
                Dispatcher.BeginInvoke(new LoadXpsMethod(LoadXps), DispatcherPriority.ApplicationIdle);
        }

        private delegate void LoadXpsMethod();

        public void LoadXps()
        {
            try
            {
                var ms = new MemoryStream();
                Package package = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite);
                var packUri = new Uri(@"pack://InMemoryDocument.xps");
                // The package store rejects a second package under the same URI, so any earlier
                // preview's package under this fixed address is removed first. Only one preview
                // package is registered at a time.
                PackageStore.RemovePackage(packUri);
                PackageStore.AddPackage(packUri, package);

                XpsDocument doc = new XpsDocument(package, CompressionOption.Fast, packUri.AbsoluteUri);
                XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(doc);
                // Writing the paginator lays the flow document out into fixed pages, which is the
                // form the viewer displays.
                writer.Write(((IDocumentPaginatorSource)m_doc).DocumentPaginator);

                docViewer.Document = doc.GetFixedDocumentSequence() as IDocumentPaginatorSource;
                doc.Close();
            }
            catch (Exception e)
            {
                LogHelper.CreateLog("PrintPreviewWindow --> LoadXps Error ", e);
            }
        }

        private void Button_Click_Save(object sender, RoutedEventArgs e)
        {
            try
            {
                PrintDialog pDialog = new PrintDialog();

                PrintServer printServer = new PrintServer();
                PrintQueueCollection pqc = printServer.GetPrintQueues();

                // The loop keeps the last queue whose name contains the writer's name; if none is
                // found, the dialog keeps the default printer.
                foreach (PrintQueue pq in pqc)
                {
                    if (pq.FullName.Contains("Microsoft XPS Document Writer"))
                    {
                        pDialog.PrintQueue = printServer.GetPrintQueue(pq.FullName);
                        continue;
                    }
                }

                pDialog.PrintDocument(((IDocumentPaginatorSource)m_doc).DocumentPaginator, "");
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog(" PrintPreviewWindow --> Button_Click_Save Error", ex);
            }

            // The window closes whether or not printing succeeded.
            this.Close();
        }

        public void Button_Click_Print(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();

            SqlConstructor.Sqlite3Helper helper = new SqlConstructor.Sqlite3Helper(SoyaAppConfig.ConfigDBFilePath);

            int printCount = 1;
            try
            {
                printCount =Convert.ToInt32(helper.GetScalar(string.Format("select pagecount from printsetting where subject = '{0}'", "charge"), null).ToString());
            }
            catch (Exception)
            {
                // Close does not end this method; execution continues below with the count still
                // 1.
                this.Close();
            }

            // A template that failed to load has been logged; the window closes with nothing
            // printed.
            if (m_doc != null)
                for (int i = 0; i < printCount; i++)
                {
                    printDialog.PrintDocument(((IDocumentPaginatorSource)m_doc).DocumentPaginator, "");
                }
            this.Close();
        }
    }
}
