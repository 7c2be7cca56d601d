/*
 * Fills a charge receipt template. For each charge detail it appends a table row to a row group
 * found by name in the document, holding the item name, quantity times unit price, and the line
 * total.
 */
using System;
using System.Linq;
using System.Windows.Documents;
using System.Windows;
using OralSystem.Models;
using OralSystem.Helpers;
using System.Collections.ObjectModel;


namespace OralSystem.Print
{
    class ChargeRender : IDocumentRenderer
    {
        public ObservableCollection<ChargeDetailModel> ChargeDetailList { get; set; }
        public Style ParagraphStyle { get; set; }

        public void Render(FlowDocument doc, object data)
        {
            if (data == null || doc == null)
                return;

            ParagraphStyle = doc.FindResource("Print＿ContentParagraph_58mm") as Style;

            // The details are fetched from the database by the charge's ID only when no list was
            // assigned beforehand, and the fetched list is kept for later calls.
            if (ChargeDetailList == null)
            {
                ChargePrintModel m = data as ChargePrintModel;
                if (m != null && m.Charge != null)
                    ChargeDetailList = ChargeHelper.GetDataListFromDB_detail(m.Charge.ChargeID);
            }

            TableRowGroup trg = doc.FindName("MainSection_table_rowGroup") as TableRowGroup;

            foreach (ChargeDetailModel m in ChargeDetailList)
            {
                TableRow row = new TableRow();

                TableCell c = new TableCell(new Paragraph(new Run(m.Name)) { Style = ParagraphStyle });
                row.Cells.Add(c);

                // Example: Count 2 and Price 15 give the text "2 * 15".
                c = new TableCell(new Paragraph(new Run(string.Format("{0} * {1}", m.Count, m.Price))) { Style = ParagraphStyle });
                row.Cells.Add(c);

                c = new TableCell(new Paragraph(new Run(m.TotalPrice.ToString())) { Style = ParagraphStyle });
                row.Cells.Add(c);

                // Rows are appended, so rendering the same document twice duplicates them.
                trg.Rows.Add(row);
            }
        }
    }
}
