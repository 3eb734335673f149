// Stand-in for MdXaml's MarkdownScrollViewer, which the NuGet feed here does not serve: it renders
// its Markdown text through Markdig.Wpf into the FlowDocument that it shows.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://github.com/whistyun/MdXaml", "MdXaml")]

namespace MdXaml
{
    public class MarkdownScrollViewer : FlowDocumentScrollViewer
    {
        private string markdown;

        public string Markdown
        {
            get => markdown;
            set
            {
                markdown = value;
                Document = Markdig.Wpf.Markdown.ToFlowDocument(value ?? "");
            }
        }
    }
}
