using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Preview
{
  /// <summary>
  /// The list of documents, pages, print tickets and resources that the driver writes beside its
  /// spool files as "&lt;flag file path&gt;.ResourceInfo.xml". CreatePreviewDocument builds the
  /// XPS package from it.
  /// </summary>
  public class ResourceInfo
  {
    public class FixedDocumentInfo
    {
      public string FDPath;
    }

    public class FixedPageInfo
    {
      public string FPPath;
      public int parentFD;
      // The page size in hundredths of a millimetre.
      public int app_cx;
      public int app_cy;
    }

    public class PrintTicketInfo
    {
      public string PTUri;
      // 0 job, 1 document, 2 page. num is the index of that document or page.
      public int PTLevel;
      public int num;
    }

    public class ImageInfo
    {
      public string ImageUri;
      // 0 TIFF, 1 PNG, 2 JPEG, 3 JPEG XR.
      public int ImageType;
      public int FPnum;
    }

    public class FontInfo
    {
      public string FontUri;
      public int FPnum;
    }

    public class ProfileInfo
    {
      public string ProfileUri;
      public int FPnum;
    }

    public class DictInfo
    {
      public string DictUri;
      public int FPnum;
    }

    public FixedDocumentInfo[] fdinfo = new FixedDocumentInfo[0];
    public FixedPageInfo[] fpinfo = new FixedPageInfo[0];
    public PrintTicketInfo[] ptinfo = new PrintTicketInfo[0];
    public List<ImageInfo> imginfo = new List<ImageInfo>();
    public List<FontInfo> fontinfo = new List<FontInfo>();
    public List<ProfileInfo> profileinfo = new List<ProfileInfo>();
    public List<DictInfo> dictinfo = new List<DictInfo>();

    public int FDcount { get { return fdinfo.Length; } }
    public int FPcount { get { return fpinfo.Length; } }
    public int PTcount { get { return ptinfo.Length; } }

    public static ResourceInfo Load(string path)
    {
      using (FileStream stream = File.OpenRead(path))
      {
        return (ResourceInfo)new XmlSerializer(typeof(ResourceInfo)).Deserialize(stream);
      }
    }
  }
}
