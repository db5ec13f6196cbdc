using System.IO;
using Cyvavio.DriveEngine;

/// <summary>
/// The on-disk cache of images downloaded from the web (store item images, web sprites). Each image is kept
/// under the platform's caches folder as IMAGE_CACHE_DIRECTORY/&lt;last segment of its url&gt;, where
/// OverdriveImage's RawWWW resource entries look for it.
/// </summary>
public static class FileUtil {
  public const string IMAGE_CACHE_DIRECTORY = "images";

  /// <summary>"https://host/a/b/item.png?v=2" gives "item.png".</summary>
  public static string GetLastSegmentOfUrl(string url) {
    string path = url.Split('?', '#')[0].TrimEnd('/');
    return path.Substring(path.LastIndexOf('/') + 1);
  }

  public static string GetImageCachePath(string url) {
    return Platform.GetCachesPathForResource(IMAGE_CACHE_DIRECTORY + "/" + GetLastSegmentOfUrl(url));
  }

  public static bool IsImageCached(string url) {
    return File.Exists(GetImageCachePath(url));
  }

  /// <summary>Nothing is written for an empty download (a failed request) or where the platform has no caches folder.</summary>
  public static void CacheImageToDisk(string url, byte[] bytes) {
    string path = GetImageCachePath(url);
    if (bytes == null || bytes.Length == 0 || string.IsNullOrEmpty(path)) {
      return;
    }
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllBytes(path, bytes);
  }

  public static void ClearCache() {
    string directory = Platform.GetCachesPathForResource(IMAGE_CACHE_DIRECTORY);
    if (Directory.Exists(directory)) {
      Directory.Delete(directory, true);
    }
  }
}
