using System;
using System.Windows.Forms;
using System.IO;

internal class SourceFile
     {
     private bool    bDirty;
     private string  strName;
     private string  strText = "";

     private SourceForm srcfrm;
     private FileWatcher fw;
     private WatcherChangeTypes wct;

     public string Name
          {
          get { return strName; }

          set { strName = value; }
          }

     public string Text
          {
          get
               {
               return srcfrm != null ? srcfrm.TextBox.Text : strText;
               }
          set
               {
               if (srcfrm != null)
                    srcfrm.TextBox.Text = value;
               else
                    strText = value;
               }
          }

     public bool NeedToSave
          {
          get
               {
               return srcfrm != null ? srcfrm.TextBox.Modified : bDirty;
               }
          set
               {
               if (srcfrm != null)
                    srcfrm.TextBox.Modified = value;
               else
                    bDirty = value;
               }
          }

     public SourceFile(string strFileName)
          {
          Name = strFileName;

          fw = new FileWatcher(Name);
          fw.Notify += new FileWatcherNotify(OnNotify);
          }

     public void AttachForm(SourceForm srcfrm)
          {
          this.srcfrm = srcfrm;

          this.srcfrm.Text = Name;
          this.srcfrm.TextBox.Text = strText;
          this.srcfrm.TextBox.Modified = bDirty;

          this.srcfrm.Closed += new EventHandler(FormOnClosed);
          }

     public void UnattachForm()
          {
          srcfrm.Closed -= new EventHandler(FormOnClosed);

          strText = srcfrm.TextBox.Text;
          bDirty = srcfrm.TextBox.Modified;
          srcfrm = null;
          }

     public SourceForm AttachedForm
          {
          get { return srcfrm; }
          }

     public void Load()
          {
          StreamReader sr = new StreamReader(Name);
          
          try
               {
               Text = sr.ReadToEnd();
               }
          finally
               {
               sr.Close();
               }

          wct = 0;
          fw.EnableRaisingEvents = true;
          }

     public void Save()
          {
          fw.EnableRaisingEvents = false;
          StreamWriter sw = new StreamWriter(Name);

          try
               {
               sw.Write(Text);
               }
          finally
               {
               sw.Close();
               fw.EnableRaisingEvents = true;
               wct = 0;
               }

          NeedToSave = false;
          }

     private void FormOnClosed(object obj, EventArgs ea)
          {
          UnattachForm();
          }

     public override string ToString()
          {
          return Name;
          }

     void OnNotify(WatcherChangeTypes wct)
          {
          this.wct |= wct;
          }
     }
