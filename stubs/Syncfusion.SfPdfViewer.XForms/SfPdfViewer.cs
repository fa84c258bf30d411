// Stand-in for the SfPdfViewer control: keeps the document it is given and hands it back on save; it draws no pages.
using System;
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    /// <summary>
    /// Setting InputFileStream reads the document and raises DocumentLoaded; SaveDocument returns
    /// the document's bytes in a new MemoryStream (null when there is none).
    /// </summary>
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer),
            propertyChanged: (b, o, n) => ((SfPdfViewer)b).Load((Stream)n));

        private byte[] document;

        public event EventHandler DocumentLoaded;

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }

        public Toolbar Toolbar { get; } = new Toolbar();

        public Stream SaveDocument()
        {
            return document == null ? null : new MemoryStream(document);
        }

        private void Load(Stream stream)
        {
            document = null;
            if (stream == null)
                return;
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            document = copy.ToArray();
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Toolbar
    {
        public bool Enabled { get; set; } = true;
    }
}
