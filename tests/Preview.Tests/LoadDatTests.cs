/*
 * Writes a short string file to a temporary path, loads it with StrRes.LoadDat, and checks texts
 * by name and the empty result for an absent name.
 */
using System.IO;
using Xunit;

namespace Preview.Tests
{
    public class LoadDatTests
    {
        [Fact]
        public void ReadsTextsByNameAndGivesEmptyForMissingNames()
        {
            string path = Path.GetTempFileName();
            // The header line has no "=" and is skipped. StatPage keeps its second "=" as part of
            // its text.
            File.WriteAllText(path, "header line\nTitle=Vorschau\nStatPage=Seite %4d = %4d\nAbout=Version %s\n");
            try
            {
                StrRes.LoadDat res = new StrRes.LoadDat(path);
                Assert.Equal("Vorschau", res.GetTitle());
                Assert.Equal("Seite %4d = %4d", res.GetStatPage());
                Assert.Equal("Version %s", res.GetAbout());
                Assert.Equal("", res.GetErrorMsg());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
