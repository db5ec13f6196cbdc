using System.IO;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// The app's downloadable assets (RAMS projects: asset bundles, configs, images) and which product (sku) this
  /// build is. The engine downloads each project into the app's data folder; a path is given only for a file
  /// that is there.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>This build's sku (BaseKitService's "overdrive"; the other kit is "foxtrot").</summary>
    public static string Sku { get { return "overdrive"; } }

    /// <summary>The sku's short name that prefixes its project names ("od-chapter-3", "od-homepagepromo").</summary>
    public static string SkuAbbrev { get { return "od"; } }

    /// <summary>Where the downloaded RAMS projects are kept.</summary>
    public static string RAMSAssetRoot { get { return Path.Combine(Application.persistentDataPath, "rams"); } }

    /// <summary>The full path of a downloaded asset (e.g. "asset-bundles/resourcecachemanifest"); null when it isn't on disk.</summary>
    public static string GetPathForRAMSAsset(string relativePath) {
      return ExistingPath(Path.Combine(RAMSAssetRoot, relativePath));
    }

    /// <summary>The full path of a downloaded asset of one project (e.g. "od-homepagepromo", "homepromo/x.png"); null when it isn't on disk.</summary>
    public static string GetPathForRAMSAsset(string projectName, string relativePath) {
      return ExistingPath(Path.Combine(RAMSAssetRoot, projectName, relativePath));
    }

    /// <summary>Free bytes on the disk that holds the downloaded RAMS projects.</summary>
    public static long GetFreeDiskSpaceForRAMSAssets() {
      string root = Path.GetFullPath(Application.persistentDataPath);
      return new DriveInfo(Path.GetPathRoot(root)).AvailableFreeSpace;
    }

    private static string ExistingPath(string path) {
      return File.Exists(path) ? path : null;
    }
  }
}
