using System;
using System.Collections;

internal class SourceFileArray : ArrayList
     {
     public bool NeedToSave;

     new public void Add(SourceFile sf)
          {
          base.Add(sf);
          NeedToSave = true;
          }

     new public void Remove(SourceFile sf)
          {
          base.Remove(sf);
          NeedToSave = true;
          }

     new public void Remove(string strSourceFilename)
          {
          foreach (SourceFile sf in this)
               {
               if (sf.Name == strSourceFilename)
                    {
                    Remove(sf);

                    if (sf.AttachedForm != null)
                         sf.AttachedForm.Close();

                    NeedToSave = true;
                    break;
                    }
               }
          }

     public override void RemoveAt(int i)
          {
          base.RemoveAt(i);
          NeedToSave = true;
          }

     new public SourceFile this[int i]
          {
          get { return (SourceFile) base[i]; }
          }

     public SourceFile this[string strSourceFilename]
          {
          get
               {
               for (int i = 0; i < Count; i++)
                    {
                    if (0 == String.Compare(this[i].Name, 
                                            strSourceFilename, 
                                            true))
                         return this[i];
                    }
               return null;
               }
          }

     public string[] Names
          {
          get
               {
               string[] astr = new string[Count];

               for (int i = 0; i < Count; i++)
                    astr[i] = this[i].Name;

               return astr;
               }
          }

     public string[] Texts
          {
          get
               {
               string[] astr = new string[Count];

               for (int i = 0; i < Count; i++)
                    astr[i] = this[i].Text;

               return astr;
               }
          }
     }
