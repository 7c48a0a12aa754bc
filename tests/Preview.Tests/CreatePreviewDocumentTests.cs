/*
 * Builds preview XPS packages through CreatePreviewDocument in the same call order the driver
 * uses. Each package is reopened read-only with System.IO.Packaging to check document order, page
 * sizes, image and print-ticket relationships, and content types. Input comes either from a copy
 * of the sample-job folder beside the test assembly or from spool files written inline. Those
 * files are named from a job prefix plus ".N.fpag", ".N.pt", ".N.dat" or ".ResourceInfo.xml".
 * xUnit makes a new instance for each test, so every test gets its own random folder, and Dispose
 * removes it.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Preview.Tests
{
    public class CreatePreviewDocumentTests : IDisposable
    {
        /// <summary>
        /// Used both to write inline FixedPage markup and to find its Canvas child by qualified
        /// name.
        /// </summary>
        const string XpsNamespace = "http://schemas.microsoft.com/xps/2005/06";
        /// <summary>
        /// Only the path is chosen here; the folder is created by the first NewJob call.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            // Every test must call NewJob at least once, or this folder does not exist and the
            // delete throws. The packages are closed by their using blocks first, because a file
            // still open can also make the delete fail.
            Directory.Delete(folder, true);
        }

        // A new job folder, with a copy of the driver's sample spool files, since building deletes them.
        string NewJob(bool withSample)
        {
            // Each call makes its own subfolder, so one test can build twice without the second
            // build meeting the first one's output.
            string dir = Path.Combine(folder, Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            if (withSample)
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-job")))
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            // Returns a prefix, not a file. Spool inputs and the ".PreviewDoc.xps" output are
            // named by appending to it.
            return Path.Combine(dir, "job");
        }

        // The calls in the order CreateXPSDocument.CreateXPS makes them.
        static bool Build(string job, ResourceInfo info, int pages)
        {
            CreatePreviewDocument document = new CreatePreviewDocument(job, info);
            // Pages are added by zero-based index. The count must match the .N.fpag files present,
            // since page i reads spool file i.
            for (int i = 0; i < pages; i++)
                document.AddPage(i, CreatePreviewDocument.PackageMode.One);
            // Fixed documents are added only after every page, one for each fdinfo entry.
            for (int d = 0; d < info.FDcount; d++)
                document.AddFixedDocument(d);
            document.CreatePreviewDocumentEnd();
            document.CloseTempDocument();
            // Result is false when a page or font spool file is missing, yet the package is still
            // written; MissingPageOrFontSpoolFileMakesResultFalse relies on both.
            return document.Result;
        }

        static Package OpenPreview(string job)
        {
            return Package.Open(job + ".PreviewDoc.xps", FileMode.Open, FileAccess.Read);
        }

        static PackagePart Part(Package package, string uri)
        {
            // GetPart throws when the part is absent, so each lookup also asserts that the part
            // exists. PartExists is used where absence is expected.
            return package.GetPart(new Uri(uri, UriKind.Relative));
        }

        static XElement Root(Package package, string uri)
        {
            using (Stream stream = Part(package, uri).GetStream())
                return XDocument.Load(stream).Root;
        }

        static string[] Sources(Package package, string uri)
        {
            // Reads the Source of each child in document order. For a sequence these are its
            // document references, and for a fixed document its page contents.
            return Root(package, uri).Elements().Select(e => e.Attribute("Source").Value).ToArray();
        }

        static string[] Targets(Package package, string uri)
        {
            return Part(package, uri).GetRelationships().Select(r => r.TargetUri.ToString()).ToArray();
        }

        static ResourceInfo.FixedPageInfo Page(string path, int parentFD)
        {
            // OnlyTheFixedPageIsResizedAndNamesAreDropped expects these sizes to become Width 96
            // and Height 192. The page size therefore follows app_cx and app_cy and ignores the 1
            // by 1 written in the spool page.
            return new ResourceInfo.FixedPageInfo { FPPath = path, parentFD = parentFD, app_cx = 2540, app_cy = 5080 };
        }

        static ResourceInfo.PrintTicketInfo Ticket(string uri, int level, int num)
        {
            // PagesAndPrintTicketsGoToTheirOwnDocumentOrPage shows where each level lands. Level 0
            // relates to the sequence, level 1 to a fixed document and level 2 to a page. num
            // picks which one, and there index 1 means the second document and the second page.
            return new ResourceInfo.PrintTicketInfo { PTUri = uri, PTLevel = level, num = num };
        }

        [Fact]
        public void SampleJobBecomesPreviewPackage()
        {
            string job = NewJob(true);
            // Two pages match the sample's .0.fpag and .1.fpag spool files.
            Assert.True(Build(job, ResourceInfo.Load(job + ".ResourceInfo.xml"), 2));

            using (Package package = OpenPreview(job))
            {
                Assert.Equal(new[] { "/Documents/1/FixedDocument.fdoc" }, Sources(package, "/FixedDocumentSequence.fdseq"));
                string[] pages = Sources(package, "/Documents/1/FixedDocument.fdoc");
                Assert.Equal(new[] { "/Documents/1/Pages/1.fpage", "/Documents/1/Pages/2.fpage" }, pages);
                foreach (string page in pages)
                {
                    Assert.Equal("793", Root(package, page).Attribute("Width").Value);
                    Assert.Equal("1122", Root(package, page).Attribute("Height").Value);
                }
                Assert.Equal("image/png", Part(package, "/Resources/Images/1.png").ContentType);
                // The image part is related only from the page that uses it, the second one, so
                // the first page has no relationships.
                Assert.Equal(new[] { "/Resources/Images/1.png" }, Targets(package, "/Documents/1/Pages/2.fpage"));
                Assert.Empty(Targets(package, "/Documents/1/Pages/1.fpage"));
                Assert.True(package.PartExists(new Uri("/Documents/1/Metadata/Job_PT.xml", UriKind.Relative)));
                // The job ticket is stored under the first document's Metadata folder but related
                // from the sequence.
                Assert.Equal(new[] { "/Documents/1/Metadata/Job_PT.xml" }, Targets(package, "/FixedDocumentSequence.fdseq"));
            }
            // Building consumes the spool files, which is why NewJob copies the sample each time.
            foreach (string spool in new[] { ".0.fpag", ".1.fpag", ".0.dat", ".0.pt" })
                Assert.False(File.Exists(job + spool), spool);
        }

        [Fact]
        public void MissingPageOrFontSpoolFileMakesResultFalse()
        {
            string job = NewJob(true);
            // Without the second page's spool file, the first page is still written and the second
            // is left out.
            File.Delete(job + ".1.fpag");
            Assert.False(Build(job, ResourceInfo.Load(job + ".ResourceInfo.xml"), 2));
            using (Package package = OpenPreview(job))
            {
                Assert.True(package.PartExists(new Uri("/Documents/1/Pages/1.fpage", UriKind.Relative)));
                Assert.False(package.PartExists(new Uri("/Documents/1/Pages/2.fpage", UriKind.Relative)));
            }

            job = NewJob(true);
            ResourceInfo info = ResourceInfo.Load(job + ".ResourceInfo.xml");
            // A font entry for page 0 that the job does not supply a file for also makes Result
            // false.
            info.fontinfo.Add(new ResourceInfo.FontInfo { FontUri = "/Resources/Fonts/1.odttf", FPnum = 0 });
            Assert.False(Build(job, info, 2));
        }

        [Fact]
        public void OnlyTheFixedPageIsResizedAndNamesAreDropped()
        {
            string job = NewJob(false);
            File.WriteAllText(job + ".0.fpag",
                "<FixedPage xmlns=\"" + XpsNamespace + "\" Width=\"1\" Height=\"1\" Name=\"P\">" +
                "<Canvas Name=\"C\" Width=\"10\" Height=\"20\"><Path Name=\"L\" Data=\"M 0,0 L 1,1\" /></Canvas></FixedPage>");
            // Only fdinfo and fpinfo are set, and the build still succeeds with no tickets or
            // fonts.
            ResourceInfo info = new ResourceInfo
            {
                fdinfo = new[] { new ResourceInfo.FixedDocumentInfo { FDPath = "/Documents/1/FixedDocument.fdoc" } },
                fpinfo = new[] { Page("/Documents/1/Pages/1.fpage", 0) },
            };
            Assert.True(Build(job, info, 1));

            using (Package package = OpenPreview(job))
            {
                XElement page = Root(package, "/Documents/1/Pages/1.fpage");
                Assert.Equal("96", page.Attribute("Width").Value);
                Assert.Equal("192", page.Attribute("Height").Value);
                XElement canvas = page.Element(XName.Get("Canvas", XpsNamespace));
                Assert.Equal("10", canvas.Attribute("Width").Value);
                Assert.Equal("20", canvas.Attribute("Height").Value);
                // Name is removed from every element, the page itself included, while other
                // attributes such as the Canvas size and the Path data are kept as written.
                Assert.Empty(page.DescendantsAndSelf().Attributes("Name"));
                Assert.Equal("M 0,0 L 1,1", canvas.Elements().Single().Attribute("Data").Value);
            }
        }

        [Fact]
        public void PagesAndPrintTicketsGoToTheirOwnDocumentOrPage()
        {
            string job = NewJob(false);
            for (int i = 0; i < 2; i++)
                File.WriteAllText(job + "." + i + ".fpag", "<FixedPage xmlns=\"" + XpsNamespace + "\" Width=\"1\" Height=\"1\" />");
            // Three ticket files are written, one for each ptinfo entry below.
            for (int i = 0; i < 3; i++)
                File.WriteAllText(job + "." + i + ".pt", "<PrintTicket />");
            ResourceInfo info = new ResourceInfo
            {
                fdinfo = new[]
                {
                    new ResourceInfo.FixedDocumentInfo { FDPath = "/Documents/1/FixedDocument.fdoc" },
                    new ResourceInfo.FixedDocumentInfo { FDPath = "/Documents/2/FixedDocument.fdoc" },
                },
                fpinfo = new[] { Page("/Documents/1/Pages/1.fpage", 0), Page("/Documents/2/Pages/1.fpage", 1) },
                ptinfo = new[]
                {
                    Ticket("/Job_PT.xml", 0, 0),
                    Ticket("/Documents/2/Doc_PT.xml", 1, 1),
                    Ticket("/Documents/2/Pages/Page_PT.xml", 2, 1),
                },
            };
            Assert.True(Build(job, info, 2));

            using (Package package = OpenPreview(job))
            {
                Assert.Equal(new[] { "/Documents/1/FixedDocument.fdoc", "/Documents/2/FixedDocument.fdoc" }, Sources(package, "/FixedDocumentSequence.fdseq"));
                Assert.Equal(new[] { "/Documents/1/Pages/1.fpage" }, Sources(package, "/Documents/1/FixedDocument.fdoc"));
                Assert.Equal(new[] { "/Documents/2/Pages/1.fpage" }, Sources(package, "/Documents/2/FixedDocument.fdoc"));
                Assert.Equal(new[] { "/Job_PT.xml" }, Targets(package, "/FixedDocumentSequence.fdseq"));
                // The first document and its page have no tickets of their own, so they get no
                // relationships.
                Assert.Empty(Targets(package, "/Documents/1/FixedDocument.fdoc"));
                Assert.Equal(new[] { "/Documents/2/Doc_PT.xml" }, Targets(package, "/Documents/2/FixedDocument.fdoc"));
                Assert.Empty(Targets(package, "/Documents/1/Pages/1.fpage"));
                Assert.Equal(new[] { "/Documents/2/Pages/Page_PT.xml" }, Targets(package, "/Documents/2/Pages/1.fpage"));
                Assert.Equal("application/vnd.ms-printing.printticket+xml", Part(package, "/Documents/2/Doc_PT.xml").ContentType);
            }
        }
    }
}
