using System.IO;

delegate void FileWatcherNotify(WatcherChangeTypes wct);
