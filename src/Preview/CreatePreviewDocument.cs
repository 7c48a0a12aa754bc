/*
 * Builds XPS packages from spool files that share one base path. One preview package gets every
 * document, page and print ticket, and a temporary package gets only the first document. The
 * caller adds pages one at a time with AddPage. Each page's markup is rewritten, stored as a part,
 * and followed by any image, font, ICC profile and resource dictionary files that have not been
 * added yet. The End methods then write the document structure, the print tickets and the
 * relationship parts, and close the package. Shared resource counters and the Result flag carry
 * state from one page to the next.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;

namespace Preview
{
  /// <summary>
  /// Reads every part path, page owner, resource owner and print ticket level from the ResourceInfo
  /// passed to the constructor. Every spool file it reads is named from the base path, an index and
  /// an extension, such as base.3.fpag or base.0.dat.
  /// </summary>
  public class CreatePreviewDocument
  {
    /// <summary>
    /// Prefix for both output package paths and for every spool file name that this class opens or
    /// deletes.
    /// </summary>
    private string m_FileNameBase;
    /// <summary>
    /// Preview package, which gets every document, page and print ticket; the temporary package
    /// below gets only document 0 and no print tickets.
    /// </summary>
    private Package m_package;
    private Package m_tempPackage;
    /// <summary>
    /// Index source for every loop in this class; its lists are read while building parts and
    /// again, in full, when the relationship parts are written.
    /// </summary>
    private ResourceInfo m_resInfo;
    /// <summary>
    /// Next unread index in each resource list, shared by all pages so that each resource file is
    /// packed once. A counter moves forward only on a call that deletes files, so a
    /// preview-then-temp pair of calls packs the same range twice.
    /// </summary>
    private int m_ImageCount;
    private int m_FontCount;
    private int m_ProfileCount;
    private int m_DictCount;
    /// <summary>
    /// Hold the last FixedPage size written by TransformFixedPage; 768 by 1024 only until the first
    /// page is transformed.
    /// </summary>
    private int FPWidth = 768;
    private int FPHeight = 1024;

    /// <summary>
    /// Starts true and is only ever set to false, when a page file or a font file is missing;
    /// nothing resets it.
    /// </summary>
    private bool bResult = true; //処理結果

    //プレビュードキュメント作成のコンストラクタ(スプールファイルの入出力設定)
    public CreatePreviewDocument(string FileNameBase, ResourceInfo resInfo)
    {
      // The base path must be set before the packages are opened, because both package file names
      // are built from it.
      m_FileNameBase = FileNameBase;
      // Package.Open with only a path opens the file read-write, creating it if it is absent.
      m_package = Package.Open(m_FileNameBase + ".PreviewDoc.xps");
      m_tempPackage = Package.Open(m_FileNameBase + ".TempDoc.xps");
      m_resInfo = resInfo;
    }

    //デストラクタ
    ~CreatePreviewDocument()
    {
    }


    //プレビューXPS入力完了処理
    public void CreatePreviewDocumentEnd()
    {
      //FDSファイルを作成
      AddFixedDocumentSequence(m_package, false);

      //プリントチケット追加
      AddPrintTicket(m_package);

      //リソース情報をPackageへ追加 restest.Rels //2014/1/16
      AddResourceInfoToRelsFile(m_package);

      // Close the package
      m_package.Close();
    }

    //テンポラリXPS入力完了処理
    public void CreateTempDocumentEnd()
    {
      //FDSファイルを作成
      AddFixedDocumentSequence(m_tempPackage, true);

      //リソース情報をPackageへ追加 restest.Rels //2014/1/16
      AddResourceInfoToRelsFile(m_tempPackage);

      // Close the package
      m_tempPackage.Close();
    }

    //テンポラリサムネイル作成をキャンセルした場合
    public void CloseTempDocument()
    {
      // Closes the temporary package without a document sequence, so it has no start part.
      m_tempPackage.Close();
    }


    //XPSにFDSファイルを追加
    //Tempドキュメント作成時は最初のドキュメントのみ対象とする
    public void AddFixedDocumentSequence(Package TargetPackage, bool IsTempPackage)
    {

      // The sequence XML is built in memory first, so the part is only created once its content is
      // complete.
      System.IO.MemoryStream ms = new System.IO.MemoryStream();
      XmlWriter fdsWriter = XmlWriter.Create(ms);

      // Create 'FixedDocumentSequence.fdseq'
      fdsWriter.WriteStartElement("FixedDocumentSequence", "http://schemas.microsoft.com/xps/2005/06");

      // Temporary packages list only document 0, which matches AddTempDocFixedDocument storing
      // every page under fdinfo[0].
      int iMax = 1;
      if (IsTempPackage)
      { //Tempドキュメント作成時の処理
        iMax = 1; //ドキュメントは1つだけ
      }
      else
      {//プレビューXPS作成
        // For the preview package, one DocumentReference is written per FixedDocument, in fdinfo
        // order.
        iMax = m_resInfo.FDcount;
      }

      for (int i = 0; i < iMax; i++)
      {
        fdsWriter.WriteStartElement("DocumentReference");
        // The Source value is the same FDPath that AddFixedDocument uses as that document's part
        // name, so each reference points at a real part.
        fdsWriter.WriteAttributeString("Source", m_resInfo.fdinfo[i].FDPath);
        fdsWriter.WriteEndElement();
      }

      fdsWriter.WriteEndElement();
      fdsWriter.Close();

      // Add the .fdseq file to the package as a part
      Uri packagePartUri = PackUriHelper.CreatePartUri(new Uri("FixedDocumentSequence.fdseq", UriKind.Relative));
      // Part name is fixed, so calling this twice on one package makes CreatePart throw because
      // the part already exists.
      PackagePart packagePart =
          TargetPackage.CreatePart(packagePartUri, "application/vnd.ms-package.xps-fixeddocumentsequence+xml");
      // Rewinds the buffer, because CopyStream reads from the current position and the writer left
      // it at the end.
      ms.Seek(0, SeekOrigin.Begin);
      CopyStream(ms, packagePart.GetStream());
      ms.Close();

      // A package-level relationship of this type marks the sequence as the package's start part;
      // without it readers cannot find the documents.
      string fdsRelationshipType = "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation";

      // Create the start part relationship
      TargetPackage.CreateRelationship(packagePart.Uri, TargetMode.Internal, fdsRelationshipType);

    }

    //XPSにFDファイルを1つ追加
    public void AddFixedDocument(int DocNum)
    {
      // Writes only to the preview package; the temporary package uses AddTempDocFixedDocument
      // instead.
      System.IO.MemoryStream ms = new System.IO.MemoryStream();
      XmlWriter fdWriter = XmlWriter.Create(ms);

      //FixedDocumentを作成
      fdWriter.WriteStartElement("FixedDocument", "http://schemas.microsoft.com/xps/2005/06"); //Start FD
      // Lists, in fpinfo order, the pages whose parentFD equals DocNum. With parentFD values
      // 0,1,0, document 0 gets pages 0 and 2 and document 1 gets page 1.
      for (int i = 0; i < m_resInfo.FPcount; i++)
      {
        if (m_resInfo.fpinfo[i].parentFD == DocNum)
        {
          fdWriter.WriteStartElement("PageContent");
          fdWriter.WriteAttributeString("Source", m_resInfo.fpinfo[i].FPPath);
          fdWriter.WriteEndElement();
        }
      }
      fdWriter.WriteEndElement(); //End FD
      fdWriter.Close();

      //FixedDocumentをパック
      Uri packagePartUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.fdinfo[DocNum].FDPath, UriKind.Relative));
      // Part name comes from fdinfo[DocNum].FDPath, the same path that the document sequence
      // references.
      PackagePart packagePart = m_package.CreatePart(packagePartUri, "application/vnd.ms-package.xps-fixeddocument+xml");
      ms.Seek(0, SeekOrigin.Begin);
      CopyStream(ms, packagePart.GetStream());
      ms.Close();
    }


    //テンポラリXPSにFDファイルを1つ追加
    public void AddTempDocFixedDocument()
    {
      // Builds one FixedDocument for the temporary package that covers every page, whatever its
      // parentFD.
      System.IO.MemoryStream ms = new System.IO.MemoryStream();
      XmlWriter fdWriter = XmlWriter.Create(ms);

      //FixedDocumentを作成
      fdWriter.WriteStartElement("FixedDocument", "http://schemas.microsoft.com/xps/2005/06"); //Start FD
      // No parentFD filter here, so all FPcount pages go into the single document.
      for (int i = 0; i < m_resInfo.FPcount; i++)
      {
        fdWriter.WriteStartElement("PageContent");
        fdWriter.WriteAttributeString("Source", m_resInfo.fpinfo[i].FPPath);
        fdWriter.WriteEndElement();
      }
      fdWriter.WriteEndElement(); //End FD
      fdWriter.Close();

      //FixedDocumentをパック
      Uri packagePartUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.fdinfo[0].FDPath, UriKind.Relative));
      // Uses document 0's path because the temporary sequence references only that document.
      PackagePart packagePart = m_tempPackage.CreatePart(packagePartUri, "application/vnd.ms-package.xps-fixeddocument+xml");
      ms.Seek(0, SeekOrigin.Begin);
      CopyStream(ms, packagePart.GetStream());
      ms.Close();
    }

    /// <summary>
    /// One writes a page to the preview package only; Both writes it to the preview package and
    /// then to the temporary package.
    /// </summary>
    public enum PackageMode
    {
      One, //プレビューXPSのみ
      Both //プレビューXPSとテンポラリXPS
    }

    //XPSにFixedPageを追加
    public void AddPage(int FPNum, PackageMode TargetMode)
    {
      // The spool files may be deleted only by the last package to use them, so the delete flag is
      // true only on the final AddFixedPage call.
      switch (TargetMode)
      {
        // Preview only: this single call packs the page and its resources, then deletes their
        // spool files.
        case PackageMode.One:
          AddFixedPage(FPNum, m_package, true); //FPマージ時はRenx用のファイル名を設定し、FPはDeleteする
          break;
        // Both: the preview call keeps the files so that the temporary call can read them again
        // and then delete them.
        default:
          AddFixedPage(FPNum, m_package, false);
          AddFixedPage(FPNum, m_tempPackage, true); //FPマージ時はRenx用のファイル名を設定し、FPはDeleteする
          break;
      }
    }


    //XPSにFixedPageを追加
    public void AddFixedPage(int FPNum, Package TargetPackage, bool bFileDelete)
    {
      //ファイルチェック
      if (System.IO.File.Exists(m_FileNameBase + "." + FPNum.ToString() + ".fpag"))
      {
        // Page markup is read from base.FPNum.fpag; FPNum also indexes fpinfo for the part name
        // and the page size.
        System.IO.FileStream Rfs = System.IO.File.Open(m_FileNameBase + "." + FPNum.ToString() + ".fpag", System.IO.FileMode.Open);
        System.IO.MemoryStream Wms = new System.IO.MemoryStream();
        // Rewrites the markup into memory first: namespace prefixes and Name attributes are
        // dropped, and the FixedPage Width and Height are recomputed.
        TransformFixedPage(Rfs, Wms, FPNum);

        // Fixedpageをメモリストリームからパッケージストリームにコピーする
        Uri packagePartUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.fpinfo[FPNum].FPPath, UriKind.Relative));
        // The part name is fpinfo[FPNum].FPPath; it must match the Source that AddFixedDocument
        // writes in PageContent.
        PackagePart packagePart = TargetPackage.CreatePart(packagePartUri, "application/vnd.ms-package.xps-fixedpage+xml");
        Wms.Seek(0, SeekOrigin.Begin);
        CopyStream(Wms, packagePart.GetStream());

        Rfs.Close();
        Wms.Close();
        // Resources are packed after each page, but each helper starts at its shared counter, so
        // it adds every listed resource not yet consumed, whichever page it belongs to.
        AddImageResource(TargetPackage, bFileDelete);
        AddFontResource(TargetPackage, bFileDelete);
        AddProfileResource(TargetPackage, bFileDelete);
        AddDictResource(TargetPackage, bFileDelete);

        //RenXファイル破棄
        if (bFileDelete == true)
        {
          // Delete failures are ignored; the page is already in the package.
          try { System.IO.File.Delete(m_FileNameBase + "." + FPNum.ToString() + ".fpag"); }
          catch { }
        }
      }
      else
      {
        // With no page file, no part is written and no resources are packed for this call; Result
        // then reports false.
        bResult = false;
      }


    }

    //マークアップ情報の書き換え
    private void TransformFixedPage(System.IO.FileStream Rfs, System.IO.MemoryStream Wms, int Pagenum)
    {

      // The source page is read in streaming order, and only elements and their attributes are
      // written back out.
      XmlReader Rxml = XmlReader.Create(Rfs);
      XmlWriter Wxml = XmlWriter.Create(Wms);
      // Set for each element, so the Width and Height rewrite below applies only to attributes of
      // the FixedPage element itself.
      bool bFixedPage = false;

      while (Rxml.Read())
      {
        switch (Rxml.NodeType)
        {
          case XmlNodeType.Element:
            // The match is on the qualified name, so a prefixed FixedPage element does not count.
            bFixedPage = Rxml.Name == "FixedPage";
            if (Rxml.Name.Contains(":"))
            { //TmpAttributeWriter.WriteAttributeStringのネームスペースが未使用のため、記録
              // A prefixed element is written with its local name and its namespace URI, so the
              // writer chooses the prefix.
              string[] strs = Rxml.Name.Split(':');
              Wxml.WriteStartElement(strs[1], Rxml.NamespaceURI);
            }
            else
            { //ネームスペースに":"がない場合
              Wxml.WriteStartElement(Rxml.Name, Rxml.NamespaceURI);
            }
            string ns = Rxml.NamespaceURI;
            // Must be read before the attribute loop: once the reader moves onto an attribute,
            // IsEmptyElement no longer describes the element.
            bool isEmptyElement = Rxml.IsEmptyElement;

            // Copy all attributes from source into target
            if (Rxml.HasAttributes)
            {
              while (Rxml.MoveToNextAttribute())
              {
                string val = Rxml.Value;
                // Default namespace declarations and Name attributes are not copied; the namespace
                // is already given in WriteStartElement.
                if (Rxml.Name != "xmlns" && Rxml.Name != "Name")
                {
                  if (Rxml.Name.Contains(":"))
                  { //TmpAttributeWriter.WriteAttributeStringのネームスペースが未使用のため、記録
                    string[] strs = Rxml.Name.Split(':');
                    // Prefixed attributes, xmlns declarations included, are written with their
                    // prefix and local name and a null namespace.
                    Wxml.WriteAttributeString(strs[0], strs[1], null, Rxml.Value);
                  }
                  else
                  {
                    if (Rxml.Name == "Width")
                    {
                      if (bFixedPage)
                      {
                        // Integer arithmetic with 96 units per inch and 2540 hundredths of a
                        // millimetre per inch. For example, app_cx 21000 gives 21000*96/2540 =
                        // 793, with the fraction dropped.
                        FPWidth = m_resInfo.fpinfo[Pagenum].app_cx * 96 / 2540;
                        val = FPWidth.ToString();
                      }
                    }
                    if (Rxml.Name == "Height")
                    {
                      if (bFixedPage)
                      {
                        // Same conversion for the height: app_cy 29700 gives 29700*96/2540 = 1122.
                        FPHeight = m_resInfo.fpinfo[Pagenum].app_cy * 96 / 2540;
                        val = FPHeight.ToString();
                      }
                    }
                    Wxml.WriteAttributeString(Rxml.Name, val);
                  }
                }
              }
            }

            // If the element is self closing then inject the close tag
            if (isEmptyElement == true)
            {
              // An empty element produces no EndElement node, so it must be closed here or every
              // later element would be nested inside it.
              Wxml.WriteEndElement();
            }

            break;

          case XmlNodeType.EndElement:
            Wxml.WriteEndElement();
            break;
          // Text and whitespace nodes are discarded, so only element structure and attributes
          // reach the package.
          case XmlNodeType.Attribute:
            break;
          case XmlNodeType.Text:
            break;
          case XmlNodeType.Whitespace:
            break;
          case XmlNodeType.SignificantWhitespace:
            break;
        }
      }
      Rxml.Close();
      Wxml.Close();
    }
    //イメージファイルをパッケージに追加
    private void AddImageResource(System.IO.Packaging.Package package, bool bFileDelete)
    {
      // Resumes at the first image not yet consumed; i is kept after the loop so the counter can
      // be saved.
      int i = m_ImageCount;
      for (; i < m_resInfo.imginfo.Count; i++)
      {
        // Image i is read from base.i.dat. This open is outside the try, so a missing file throws
        // out of the method.
        System.IO.FileStream sw = new System.IO.FileStream(m_FileNameBase + "." + i.ToString() + ".dat", System.IO.FileMode.Open);
        Uri ImageUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.imginfo[i].ImageUri, UriKind.Relative));
        string ImageType = GetImageType(m_resInfo.imginfo[i].ImageType);

        try
        {
          // The same image may be offered again, for example to a second package or from a shared
          // URI, so an existing part is left as it is; any CreatePart or copy error is swallowed.
          if (package.PartExists(ImageUri) == false)
          {
            System.IO.Packaging.PackagePart imgp = package.CreatePart(ImageUri, ImageType);
            CopyStream(sw, imgp.GetStream());
          }
        }
        catch
        {

        }
        sw.Close();

        //使ったイメージファイルは削除しておく
        if (bFileDelete == true)
        {
          try { System.IO.File.Delete(m_FileNameBase + "." + i.ToString() + ".dat"); }
          catch { }
        }
      }
      if (bFileDelete == true)
      {
        // Only a deleting call advances the counter, so the following call on the other package
        // sees the same images.
        m_ImageCount = i;
      }
    }

    //TypeString形式の日本語版
    private string GetImageType(int typenum)
    {
      // Maps 0 to tiff, 1 to png, 2 to jpeg and 3 to the Microsoft photo format; any other value
      // yields an empty string.
      string funcstring = "";
      if (typenum == 0)
      {
        funcstring = "image/tiff";
      }
      else if (typenum == 1)
      {
        funcstring = "image/png";
      }
      else if (typenum == 2)
      {
        funcstring = "image/jpeg";
      }
      else if (typenum == 3)
      {
        funcstring = "image/vnd.ms-photo";
      }

      return funcstring;
    }

    //フォントファイルをパッケージに追加
    private void AddFontResource(System.IO.Packaging.Package package, bool bFileDelete)
    {
      // Unlike the other resource helpers, this one checks for each font file before opening it.
      int i = m_FontCount;
      for (; i < m_resInfo.fontinfo.Count; i++)
      {
        //ファイルのチェック
        if (System.IO.File.Exists(m_FileNameBase + "." + i.ToString() + ".odttf"))
        {
          //ファイルあり
          System.IO.FileStream sw = new System.IO.FileStream(m_FileNameBase + "." + i.ToString() + ".odttf", System.IO.FileMode.Open);
          Uri FontUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.fontinfo[i].FontUri, UriKind.Relative));
          try
          {
            if (package.PartExists(FontUri) == false)
            {
              System.IO.Packaging.PackagePart fontp = package.CreatePart(FontUri, "application/vnd.ms-opentype");
              CopyStream(sw, fontp.GetStream());
            }
          }
          catch
          {

          }
          sw.Close();

          //使ったフォントファイルは削除しておく
          if (bFileDelete == true)
          {
            try { System.IO.File.Delete(m_FileNameBase + "." + i.ToString() + ".odttf"); }
            catch { }
          }
        }
        else
        {
          // A missing font stops the loop. When deleting, the counter stays at that index, so the
          // next page starts again at the same font.
          bResult = false;
          break;
        }
      }
      if (bFileDelete == true)
      {
        // When the loop breaks, i is the index of the missing font, not the list length.
        m_FontCount = i;
      }
    }

    //ICCプロファイルファイルをパッケージに追加
    private void AddProfileResource(System.IO.Packaging.Package package, bool bFileDelete)
    {
      // Same pattern as images: base.i.icc files, which are opened without an existence check, and
      // an error while creating the part is swallowed.
      int i = m_ProfileCount;
      for (; i < m_resInfo.profileinfo.Count; i++)
      {
        System.IO.FileStream sw = new System.IO.FileStream(m_FileNameBase + "." + i.ToString() + ".icc", System.IO.FileMode.Open);
        Uri ProfileUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.profileinfo[i].ProfileUri, UriKind.Relative));
        try
        {
          if (package.PartExists(ProfileUri) == false)
          {
            System.IO.Packaging.PackagePart profilep = package.CreatePart(ProfileUri, "application/vnd.ms-color.iccprofile");
            CopyStream(sw, profilep.GetStream());
          }
        }
        catch
        {

        }
        sw.Close();

        //使ったプロファイルファイルは削除しておく
        if (bFileDelete == true)
        {
          try { System.IO.File.Delete(m_FileNameBase + "." + i.ToString() + ".icc"); }
          catch { }
        }
      }
      if (bFileDelete == true)
      {
        m_ProfileCount = i;
      }
    }

    //リソースディクショナリファイルをパッケージに追加
    private void AddDictResource(System.IO.Packaging.Package package, bool bFileDelete)
    {
      // Same pattern for resource dictionaries, read from base.i.dct files.
      int i = m_DictCount;
      for (; i < m_resInfo.dictinfo.Count; i++)
      {
        System.IO.FileStream sw = new System.IO.FileStream(m_FileNameBase + "." + i.ToString() + ".dct", System.IO.FileMode.Open);
        Uri DictUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.dictinfo[i].DictUri, UriKind.Relative));
        try
        {
          if (package.PartExists(DictUri) == false)
          {
            System.IO.Packaging.PackagePart dictp = package.CreatePart(DictUri, "application/vnd.ms-package.xps-resourcedictionary+xml");
            CopyStream(sw, dictp.GetStream());
          }
        }
        catch
        {

        }
        sw.Close();

        //使ったディクショナリファイルは削除しておく
        if (bFileDelete == true)
        {
          try { System.IO.File.Delete(m_FileNameBase + "." + i.ToString() + ".dct"); }
          catch { }
        }
      }
      if (bFileDelete == true)
      {
        m_DictCount = i;
      }
    }



    //プリントチケットファイルをパッケージに追加
    public void AddPrintTicket(Package TargetPackage)
    {
      //プリントチケットをアドレスを見てUriとして使う
      for (int i = 0; i < m_resInfo.PTcount; i++)
      {
        // Each ticket i is read from base.i.pt and stored under its PTUri. The relationships that
        // point to it are written separately by AddResourceInfoToRelsFile.
        System.IO.FileStream sw = new System.IO.FileStream(m_FileNameBase + "." + i.ToString() + ".pt", System.IO.FileMode.Open);
        Uri PTUri = PackUriHelper.CreatePartUri(new Uri(m_resInfo.ptinfo[i].PTUri, UriKind.Relative));
        try
        {
          if (TargetPackage.PartExists(PTUri) == false)
          {
            System.IO.Packaging.PackagePart ptp = TargetPackage.CreatePart(PTUri, "application/vnd.ms-printing.printticket+xml");
            CopyStream(sw, ptp.GetStream());
          }
        }
        catch
        {

        }
        sw.Close();

        //使ったプリントチケットファイルは削除しておく
        {
          // Always deleted after use, whatever the package, so a second call for another package
          // would fail to open the files.
          try { System.IO.File.Delete(m_FileNameBase + "." + i.ToString() + ".pt"); }
          catch { }
        }
      }
    }


    //restest.Rels //2014/1/16
    public void AddResourceInfoToRelsFile(Package TargetPackage)
    {
      // Writes three levels of relationship parts: the sequence gets level-0 tickets, each
      // document gets level-1 tickets, and each page gets its resources plus level-2 tickets.
      for (int i = 0; i < m_resInfo.PTcount; i++)
      {
        // Each level-0 ticket creates the same sequence rels part, so more than one such ticket
        // makes CreatePart throw on the second.
        if (m_resInfo.ptinfo[i].PTLevel == 0)
        { //一番上のFDSファイルにプリントチケットを指定
          System.IO.MemoryStream ms = new System.IO.MemoryStream();
          XmlWriter xmlWriter = XmlWriter.Create(ms);
          int rel_num = 0;

          xmlWriter.WriteStartElement("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships"); //Relationships開始
          xmlWriter.WriteStartElement("Relationship");
          xmlWriter.WriteAttributeString("Target", m_resInfo.ptinfo[i].PTUri);
          xmlWriter.WriteAttributeString("Id", "R" + rel_num.ToString());
          xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/printticket");
          xmlWriter.WriteEndElement();
          xmlWriter.WriteEndElement(); //Relationships終了
          xmlWriter.Close();

          // This name is relative to the package root, so the part is the rels file of
          // /FixedDocumentSequence.fdseq.
          String FDR_text = "_rels/FixedDocumentSequence.fdseq.rels";
          Uri rel_Uri = PackUriHelper.CreatePartUri(new Uri(FDR_text, UriKind.Relative));
          System.IO.Packaging.PackagePart FDSrelp = TargetPackage.CreatePart(rel_Uri, "application/vnd.openxmlformats-package.relationships+xml");
          ms.Seek(0, SeekOrigin.Begin);
          CopyStream(ms, FDSrelp.GetStream());
        }
      }
      //2段目のFDファイルにプリントチケットを指定したものだけ出力
      for (int i = 0; i < m_resInfo.FDcount; i++)
      {
        // A fresh buffer and writer are used per document; when nothing matches, the writer closes
        // empty and the buffer is simply dropped.
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        XmlWriter xmlWriter = XmlWriter.Create(ms);
        int rel_num = 0;
        for (int j = 0; j < m_resInfo.PTcount; j++)
        {
          // A ticket belongs to document i when its num equals i and its level is 1.
          if ((m_resInfo.ptinfo[j].num == i) && (m_resInfo.ptinfo[j].PTLevel == 1))
          {

            // The root element is opened lazily, only when the first matching ticket is found, so
            // documents without tickets produce no rels part.
            if (rel_num == 0)
            { //Relationsのスタートオープンタグは一回だけ出力
              xmlWriter.WriteStartElement("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships"); //Relationships開始
            }
            xmlWriter.WriteStartElement("Relationship");
            xmlWriter.WriteAttributeString("Target", m_resInfo.ptinfo[j].PTUri);
            xmlWriter.WriteAttributeString("Id", "R" + rel_num.ToString());
            xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/printticket");
            xmlWriter.WriteEndElement();
            rel_num += 1; //1件以上出力している場合最後にクローズさせる
          }
        }
        // Closes the root only if it was opened; rel_num also supplies the Ids R0, R1 and so on
        // within this part.
        if (rel_num >= 1) //1件以上出力している
        {
          xmlWriter.WriteEndElement(); //Relationships終了
        }
        xmlWriter.Close();

        //プリントチケット情報が入っている場合は出力
        if ((rel_num >= 1))
        {
          String FDR_text = m_resInfo.fdinfo[i].FDPath + ".rels";
          // Puts the rels file in a _rels folder beside the part. For example,
          // Documents/1/FixedDocument.fdoc.rels becomes Documents/1/_rels/FixedDocument.fdoc.rels.
          // With no slash, LastIndexOf gives -1, so _rels/ is prefixed.
          FDR_text = FDR_text.Insert(FDR_text.LastIndexOf(@"/") + 1, "_rels/");
          Uri rel_Uri = PackUriHelper.CreatePartUri(new Uri(FDR_text, UriKind.Relative));
          System.IO.Packaging.PackagePart FDrelp = TargetPackage.CreatePart(rel_Uri, "application/vnd.openxmlformats-package.relationships+xml");
          ms.Seek(0, SeekOrigin.Begin);
          CopyStream(ms, FDrelp.GetStream());
        }
      }


      // Every page gets a rels part, even an empty one, and r_Id runs across all resource kinds so
      // that the Ids are unique within the page.
      for (int i = 0; i < m_resInfo.FPcount; i++)
      {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        XmlWriter xmlWriter = XmlWriter.Create(ms);
        int r_Id = 0;
        xmlWriter.WriteStartElement("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships"); //Relationships開始

        //出力するファイルは画像、フォント、プロファイルの順にファイル入力順で出力する
        //まずは画像の情報
        for (int j = 0; j < m_resInfo.imginfo.Count; j++)
        {
          // Resources are matched to their page by FPnum. The order is images, fonts, profiles,
          // then dictionaries, each in list order; for example, two images and one font on a page
          // give R0, R1 and R2.
          if (m_resInfo.imginfo[j].FPnum == i)
          {
            xmlWriter.WriteStartElement("Relationship");
            xmlWriter.WriteAttributeString("Target", m_resInfo.imginfo[j].ImageUri);
            xmlWriter.WriteAttributeString("Id", "R" + r_Id.ToString());
            xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/required-resource");
            xmlWriter.WriteEndElement();
            r_Id += 1;
          }
        }
        //フォントの情報
        for (int j = 0; j < m_resInfo.fontinfo.Count; j++)
        {
          if (m_resInfo.fontinfo[j].FPnum == i)
          {
            xmlWriter.WriteStartElement("Relationship");
            xmlWriter.WriteAttributeString("Target", m_resInfo.fontinfo[j].FontUri);
            xmlWriter.WriteAttributeString("Id", "R" + r_Id.ToString());
            xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/required-resource");
            xmlWriter.WriteEndElement();
            r_Id += 1;
          }
        }
        //プロファイルの情報
        for (int j = 0; j < m_resInfo.profileinfo.Count; j++)
        {
          if (m_resInfo.profileinfo[j].FPnum == i)
          {
            xmlWriter.WriteStartElement("Relationship");
            xmlWriter.WriteAttributeString("Target", m_resInfo.profileinfo[j].ProfileUri);
            xmlWriter.WriteAttributeString("Id", "R" + r_Id.ToString());
            xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/required-resource");
            xmlWriter.WriteEndElement();
            r_Id += 1;
          }
        }
        //ディクショナリの情報
        for (int j = 0; j < m_resInfo.dictinfo.Count; j++)
        {
          if (m_resInfo.dictinfo[j].FPnum == i)
          {
            xmlWriter.WriteStartElement("Relationship");
            xmlWriter.WriteAttributeString("Target", m_resInfo.dictinfo[j].DictUri);
            xmlWriter.WriteAttributeString("Id", "R" + r_Id.ToString());
            xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/required-resource");
            xmlWriter.WriteEndElement();
            r_Id += 1;
          }
        }

        // Level-2 print tickets whose num matches the page are listed after its resources, and
        // they keep counting the same Ids.
        for (int j = 0; j < m_resInfo.PTcount; j++)
        {
          if ((m_resInfo.ptinfo[j].num == i) && (m_resInfo.ptinfo[j].PTLevel == 2))
          {
            xmlWriter.WriteStartElement("Relationship");
            xmlWriter.WriteAttributeString("Target", m_resInfo.ptinfo[j].PTUri);
            xmlWriter.WriteAttributeString("Id", "R" + r_Id.ToString());
            xmlWriter.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/printticket");
            xmlWriter.WriteEndElement();
            r_Id += 1;
          }
        }
        xmlWriter.WriteEndElement(); //Relationships終了
        xmlWriter.Close();

        //出力する情報がないのも気持ち悪いので1つのFP情報を入力した場合は必ず出力
        {
          // The same _rels folder naming is used for the page path.
          String FPR_text = m_resInfo.fpinfo[i].FPPath + ".rels";
          FPR_text = FPR_text.Insert(FPR_text.LastIndexOf(@"/") + 1, "_rels/");
          Uri rel_Uri = PackUriHelper.CreatePartUri(new Uri(FPR_text, UriKind.Relative));
          System.IO.Packaging.PackagePart FPrelp = TargetPackage.CreatePart(rel_Uri, "application/vnd.openxmlformats-package.relationships+xml");
          ms.Seek(0, SeekOrigin.Begin);
          CopyStream(ms, FPrelp.GetStream());
        }
      }
    }
    /// <summary>
    /// False after any missing page or font file during this object's life.
    /// </summary>
    public bool Result { get { return bResult; } }

    /// <summary>
    /// Copies from the source's current position to its end and closes neither stream; callers
    /// rewind memory streams first.
    /// </summary>
    private static void CopyStream(System.IO.Stream source, System.IO.Stream target)
    {
      // A 1 MB buffer is reused for every read, so large image and font files are copied in
      // chunks.
      const int bufSize = 0x100000; //1MByte転送バッファ 
      byte[] buf = new byte[bufSize];
      int size = 0;
      while ((size = source.Read(buf, 0, bufSize)) > 0)
      {
        target.Write(buf, 0, size);
      }
    }
  }
}
