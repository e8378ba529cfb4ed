/*
 * Describes an assembly reference by a name, a hint path and a private flag, and fills an empty
 * name or path from the other. Two references are equal when their names match.
 */
using System;
using System.IO;
using Microsoft.Win32;

class Reference
{
     public string Name;
     public string HintPath;
     public bool   Private;

     public Reference(string strName, string strPath, bool bPrivate)
     {
          // For example, an empty name with path "lib\Tools.dll" gives the name "Tools".
          if (strName == null || strName == "")
               strName = Path.GetFileNameWithoutExtension(strPath);

          // For example, the name "System" with no path gives the path "System.dll".
          if (strPath == null || strPath == "")
               strPath = strName + ".dll";

          Name     = strName;
          HintPath = strPath;
          Private  = bPrivate;
     }
     /// <summary>
     /// HintPath and Private are ignored here, so ArrayList.Remove and IndexOf match the first
     /// reference with the same name.
     /// </summary>
     public override bool Equals(Object obj)
     {
          if (obj == null)
               return false;
          
          if (!(obj is Reference))
               return false;
          
          Reference refr = (Reference) obj;
          return refr.Name == Name;
     }
     public override int GetHashCode()
     {
          return Name.GetHashCode();
     }
     public static bool operator == (Reference rL, Reference rR)
     {
          return rL.Name == rR.Name;
     }
     public static bool operator != (Reference rL, Reference rR)
     {
          return !(rL == rR);
     }
}
