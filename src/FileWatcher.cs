using System.IO;
using UnityEngine;

/// <summary>
/// Watches the DLC bundle's folder, so that the DLC coming or going while the game runs is seen.
/// </summary>
public class FileWatcher : Singleton<FileWatcher>
{
    private FileSystemWatcher watcher;

    public void CreateFileWatcher()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Data.BundlePath));
        watcher = new FileSystemWatcher(Path.GetDirectoryName(Data.BundlePath), Path.GetFileName(Data.BundlePath));
        // The events come on another thread; the flag hands them to UpdateDLCState on the main one.
        watcher.Created += (sender, e) => AssetBundleMgr.reload = true;
        watcher.Changed += (sender, e) => AssetBundleMgr.reload = true;
        watcher.Deleted += (sender, e) => AssetBundleMgr.reload = true;
        watcher.Renamed += (sender, e) => AssetBundleMgr.reload = true;
        watcher.EnableRaisingEvents = true;
    }
}
