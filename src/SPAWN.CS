using System;
using System.Diagnostics;
using System.Windows.Forms;

internal class Spawn
     {
     public static void Main(string[] astrArg)
          {
          if (astrArg.Length > 0 && !new Spawn().Launch(astrArg[0]))
               MessageBox.Show("The program " + astrArg[0] + " could not be started.",
                               "Spawner", MessageBoxButtons.OK, MessageBoxIcon.Error);

          // The console stays open until Enter, so the program's output can be read.
          Console.Write("Press Enter to continue");
          Console.ReadLine();
          }

     public bool Launch(string strFileName)
          {
          // Without the shell, the program shares the Spawner's console.
          ProcessStartInfo psi = new ProcessStartInfo(strFileName);
          psi.UseShellExecute = false;

          try
               {
               Process proc = Process.Start(psi);
               proc.WaitForExit();
               }
          catch
               {
               return false;
               }
          return true;
          }
     }
