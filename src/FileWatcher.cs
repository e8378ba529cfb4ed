using System.IO;

/// <summary>
/// Watches one file and raises Notify when it changes, is renamed or is deleted. The name is made
/// a full path at once, because the current directory moves with the project; the underlying
/// watcher is made only when events are first enabled, so the file's folder need not exist before.
/// </summary>
internal class FileWatcher
{
     public event FileWatcherNotify Notify;

     string strFullName;
     FileSystemWatcher fsw;

     public FileWatcher(string strFileName)
     {
          strFullName = Path.GetFullPath(strFileName);
     }

     public bool EnableRaisingEvents
     {
          get
          {
               return fsw != null && fsw.EnableRaisingEvents;
          }
          set
          {
               if (fsw == null)
               {
                    if (!value)
                         return;

                    fsw = new FileSystemWatcher(Path.GetDirectoryName(strFullName),
                                                Path.GetFileName(strFullName));
                    fsw.Changed += new FileSystemEventHandler(WatcherOnChanged);
                    fsw.Deleted += new FileSystemEventHandler(WatcherOnChanged);
                    fsw.Renamed += new RenamedEventHandler(WatcherOnChanged);
               }
               fsw.EnableRaisingEvents = value;
          }
     }

     void WatcherOnChanged(object obj, FileSystemEventArgs fsea)
     {
          if (Notify != null)
               Notify(fsea.ChangeType);
     }
}
