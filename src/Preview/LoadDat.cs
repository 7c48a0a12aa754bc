/*
 * Loads a UTF-8 file of name/text pairs into a dictionary once, in the constructor, and then
 * serves each string through a getter that looks up one fixed name. Every getter goes through
 * GetText, so the table is always filled before any getter can run, and nothing changes it
 * afterward. Names must match exactly, including case and any spaces before the first "=".
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StrRes
{
    /// <summary>
    /// Reads the driver's localized string file. Each line "Name=Text" gives the text that the
    /// getter GetName returns, kept as written with its placeholders. A line without "=" holds no
    /// text, and a name that the file lacks gives "".
    /// </summary>
    public class LoadDat
    {
        /// <summary>
        /// Keys use the default case-sensitive comparer, so a line "title=X" is never returned by
        /// GetTitle.
        /// </summary>
        private Dictionary<string, string> Texts = new Dictionary<string, string>();

        public LoadDat(string path)
        {
            // A missing file throws here, as File.ReadAllLines does.
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                // Only the first "=" splits, so later ones stay in the text: "StatPage=Seite %4d =
                // %4d" gives the name "StatPage" and the text "Seite %4d = %4d". Nothing is
                // trimmed, so "Title = X" is stored under "Title " and GetTitle does not find it.
                int index = line.IndexOf('=');
                // A line that starts with "=" stores its text under the empty name. The indexer,
                // unlike Add, lets a repeated name replace the earlier one, so the last line wins
                // and no exception is raised.
                if (index >= 0)
                    Texts[line.Substring(0, index)] = line.Substring(index + 1);
            }
        }

        private string GetText(string name)
        {
            string text;
            // TryGetValue turns an absent name into "" rather than a KeyNotFoundException, so a
            // short or partly translated file still loads and every getter still returns a string.
            if (Texts.TryGetValue(name, out text))
                return text;
            return "";
        }

        /// <summary>
        /// Each getter passes a literal equal to its own name without "Get". If a key in the file
        /// is renamed, this literal must change with it, or the getter silently returns "".
        /// </summary>
        public string GetErrorMsg()
        {
            return GetText("ErrorMsg");
        }

        public string GetTitle()
        {
            return GetText("Title");
        }

        public string GetConfirm()
        {
            return GetText("Confirm");
        }

        public string GetMenuFile()
        {
            return GetText("MenuFile");
        }

        public string GetMenuStart()
        {
            return GetText("MenuStart");
        }

        public string GetMenuCancel()
        {
            return GetText("MenuCancel");
        }

        public string GetMenuExit()
        {
            return GetText("MenuExit");
        }

        public string GetMenuPage()
        {
            return GetText("MenuPage");
        }

        public string GetMenuPageFirst()
        {
            return GetText("MenuPageFirst");
        }

        public string GetMenuPagePrev()
        {
            return GetText("MenuPagePrev");
        }

        public string GetMenuPageNext()
        {
            return GetText("MenuPageNext");
        }

        public string GetMenuPageLast()
        {
            return GetText("MenuPageLast");
        }

        public string GetMenuPageSelect()
        {
            return GetText("MenuPageSelect");
        }

        public string GetMenuZoom()
        {
            return GetText("MenuZoom");
        }

        public string GetMenuZoomW()
        {
            return GetText("MenuZoomW");
        }

        public string GetMenuZoom50()
        {
            return GetText("MenuZoom50");
        }

        public string GetMenuZoom100()
        {
            return GetText("MenuZoom100");
        }

        public string GetMenuZoom200()
        {
            return GetText("MenuZoom200");
        }

        public string GetMenuZoom400()
        {
            return GetText("MenuZoom400");
        }

        public string GetMenuHelp()
        {
            return GetText("MenuHelp");
        }

        public string GetMenuAbout()
        {
            return GetText("MenuAbout");
        }

        /// <summary>
        /// Names starting with "B" are separate keys from the "Menu" ones, so "BZoom50" and
        /// "MenuZoom50" can hold different texts.
        /// </summary>
        public string GetBZoomWhole()
        {
            return GetText("BZoomWhole");
        }

        public string GetBZoom50()
        {
            return GetText("BZoom50");
        }

        public string GetBZoom100()
        {
            return GetText("BZoom100");
        }

        public string GetBZoom200()
        {
            return GetText("BZoom200");
        }

        public string GetBZoom400()
        {
            return GetText("BZoom400");
        }

        public string GetBPrint()
        {
            return GetText("BPrint");
        }

        public string GetBCancel()
        {
            return GetText("BCancel");
        }

        /// <summary>
        /// Stat texts come back with their placeholders, such as %4d, still unformatted.
        /// </summary>
        public string GetStatTotal()
        {
            return GetText("StatTotal");
        }

        public string GetStatPage()
        {
            return GetText("StatPage");
        }

        public string GetStatCopies()
        {
            return GetText("StatCopies");
        }

        public string GetAbout()
        {
            return GetText("About");
        }

        public string GetAboutTitle()
        {
            return GetText("AboutTitle");
        }

        public string GetOK()
        {
            return GetText("OK");
        }

        public string GetCancel()
        {
            return GetText("Cancel");
        }
    }
}
