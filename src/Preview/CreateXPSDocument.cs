using System;
using System.IO;
using System.Windows.Xps.Packaging;
using Preview;

namespace preview
{
    /// <summary>
    /// Builds the job's preview document "&lt;base&gt;.PreviewDoc.xps" from the driver's spool
    /// files and opens it for the viewer. The base is the flag file path, which also names every
    /// spool file and the ResourceInfo list beside them.
    /// </summary>
    public class CreateXPSDocument
    {
        private string FileNameBase;
        private string TotalPageNum;
        public XpsDocument _xpsDocument;
        public string packageName;
        /// <summary>
        /// The page count, or 0 when a page or font spool file was missing.
        /// </summary>
        public int PageNum;

        public CreateXPSDocument(string FileNameBase, string TotalPageNum)
        {
            this.FileNameBase = FileNameBase;
            this.TotalPageNum = TotalPageNum;
        }

        public void CreateXPS()
        {
            ResourceInfo resInfo = ResourceInfo.Load(FileNameBase + ".ResourceInfo.xml");
            CreatePreviewDocument previewDoc = new CreatePreviewDocument(FileNameBase, resInfo);
            int pages = Convert.ToInt32(TotalPageNum);
            for (int i = 0; i < pages; i++)
                previewDoc.AddPage(i, CreatePreviewDocument.PackageMode.One);
            for (int d = 0; d < resInfo.FDcount; d++)
                previewDoc.AddFixedDocument(d);
            previewDoc.CreatePreviewDocumentEnd();
            // This version shows no thumbnail, so the temp package is closed without pages.
            previewDoc.CloseTempDocument();

            packageName = FileNameBase + ".PreviewDoc.xps";
            PageNum = previewDoc.Result ? pages : 0;
            _xpsDocument = new XpsDocument(packageName, FileAccess.Read);
        }
    }
}
