using System.Windows.Forms;

internal class Spawn
     {
     public bool Launch(string strFileName)
          {
          return true;
          }
     }
