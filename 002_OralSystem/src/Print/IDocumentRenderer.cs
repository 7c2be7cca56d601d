using System.Windows.Documents;

namespace OralSystem.Print
{
    /// <summary>
    /// Fills a print template with its data.
    /// </summary>
    public interface IDocumentRenderer
    {
        void Render(FlowDocument doc, object data);
    }
}
