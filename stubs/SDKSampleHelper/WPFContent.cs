// Stand-in for the WPF SDK sample helper SDKSampleHelper.WPFContent, which is not part of this
// project. Only the members that Window1.InitDocumentViewer calls are here.
using System.IO;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace SDKSampleHelper
{
    public class WPFContent
    {
        private string _contentDir;

        public WPFContent(string contentDir)
        {
            _contentDir = contentDir;
        }

        /// <summary>
        /// Opens the XPS file in the content folder and returns its document sequence.
        /// </summary>
        public FixedDocumentSequence LoadViewableFixedContent(string fileName, bool readOnly)
        {
            XpsDocument xpsDocument = new XpsDocument(Path.Combine(_contentDir, fileName),
                readOnly ? FileAccess.Read : FileAccess.ReadWrite);
            return xpsDocument.GetFixedDocumentSequence();
        }
    }
}
