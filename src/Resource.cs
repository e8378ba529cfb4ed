/*
 * Names a resource file in a project, with equality and hashing based only on that name.
 */
using System;
using Microsoft.Win32;

class Resource
{
     public string Name;
     
     public Resource(string strFileName)
     {
          Name = strFileName;
     }
     /// <summary>
     /// Because only Name is compared, ArrayList.Remove and IndexOf match any Resource with the
     /// same file name.
     /// </summary>
     public override bool Equals(Object obj)
     {
          if (obj == null)
               return false;
          
          if (!(obj is Resource))
               return false;
          
          Resource res = (Resource) obj;
          return res.Name == Name;
     }
     public override int GetHashCode()
     {
          return Name.GetHashCode();
     }
     public static bool operator == (Resource rL, Resource rR)
     {
          return rL.Name == rR.Name;
     }
     public static bool operator != (Resource rL, Resource rR)
     {
          return !(rL == rR);
     }
}
