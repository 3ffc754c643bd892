using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;

public class ContentDownloadUtilities {
    /// <summary>
    /// Subfolder name added to the persistent data path; every per-content folder sits beneath it.
    /// </summary>
    private const string _DOWNLOAD_FOLDER_NAME = "Download";

    /// <summary>
    /// Returns the SHA-1 digest of the UTF-8 bytes of content as lowercase hex, which gives a
    /// fixed-length folder name for any id.
    /// </summary>
    public static string SHA1Hash(string content) {
        // Computes the sha1 of the input string

        UTF8Encoding encoder = new System.Text.UTF8Encoding();
        byte[] originalBytes = encoder.GetBytes(content);
        System.Security.Cryptography.SHA1CryptoServiceProvider hashProvider =
            new System.Security.Cryptography.SHA1CryptoServiceProvider();
        byte[] encodedBytes = hashProvider.ComputeHash(originalBytes);

        //Convert encoded bytes back to a 'readable' string
        string hexString = String.Empty;
        // Each byte becomes two hex digits. Convert.ToString gives lowercase digits without
        // padding, so 0x0A yields "a" and PadLeft turns it into "0a".
        for (int i = 0; i < encodedBytes.Length; i++) {
            hexString += Convert.ToString(encodedBytes[i], 16).PadLeft(2, '0');
        }

        // A 20-byte SHA-1 digest always produces 40 characters in the loop above, so this padding
        // leaves the string as it is.
        return hexString.PadLeft(40, '0');
    }

    /// <summary>
    /// Builds the root with a trailing separator, e.g. "/data/files" gives "/data/files/Download/".
    /// The EndsWith check stops a doubled separator when the platform path already ends in one.
    /// </summary>
    public static string GetDownloadRootPath() {
        var filePath = Application.persistentDataPath;
        if (!filePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
            filePath += Path.DirectorySeparatorChar;
        }

        filePath = filePath + _DOWNLOAD_FOLDER_NAME + Path.DirectorySeparatorChar;
        return filePath;
    }

    /// <summary>
    /// Same root with each platform separator replaced by '/'. On Windows the backslashes become
    /// forward slashes; where the separator is already '/', the string is unchanged.
    /// </summary>
    public static string GetReplacedSeparatorDownloadRootPath() {
        return GetDownloadRootPath().Replace(Path.DirectorySeparatorChar, '/');
    }

    /// <summary>
    /// Per-content folder: the root, then the 40-character hash of safeId with a fixed suffix
    /// appended, then a separator. A null or empty id gives null rather than the bare root.
    /// </summary>
    public static string GetContentDownloadRootPath(string safeId) {
        if (string.IsNullOrEmpty(safeId)) {
            return null;
        }

        return GetDownloadRootPath() + SHA1Hash(safeId + "_veervr") +
                       Path.DirectorySeparatorChar;
    }

    public static string FilePathToFileUrl( string filePath ) {
        var rtn = new StringBuilder();
        foreach ( var c in filePath ) {
            if ( ( c >= 'a' && c <= 'z' )      ||
                 ( c >= 'A' && c <= 'Z' )      ||
                 ( c >= '0' && c <= '9' )      ||
                 c == '+' || c == '/' || c == ':' ||
                 c == '.' || c == '-' || c == '_' || c == '~' || c > 255 ) {
                rtn.Append( c );
            }
            else if ( c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar ) {
                rtn.Append( '/' );
            }
            else {
                rtn.Append( string.Format( "%{0:X2}", ( int )c ) );
            }
        }

        if ( rtn.Length >= 2 && rtn[ 0 ] == '/' && rtn[ 1 ] == '/' ) {
            rtn.Insert( 0, "file:" );
        }
        else {
            rtn.Insert( 0, "file://" );
        }

        return rtn.ToString();
    }

    /// <summary>
    /// Flattens the URL's local path into one name by removing separators, '/' and ':', e.g. the
    /// local path "/a/b.mp4" becomes "ab.mp4". Any exception and any empty result both return the
    /// literal "error".
    /// </summary>
    public static string UrlTrimToFileName(string url) {
        string fileName = null;
        try {
            fileName = url.ToUrl().LocalPath;
            fileName = fileName.Replace(Path.DirectorySeparatorChar.ToString(), string.Empty);
            fileName = fileName.Replace("/", string.Empty);
            fileName = fileName.Replace(":", string.Empty);
        }
        catch (Exception e) {
            BelnoRex.LogWarning("UrlTrimToFileName failed : " + url);
            BelnoRex.LogWarning(e.Message);
            return "error";
        }

        if (string.IsNullOrEmpty(fileName)) {
            return "error";
        }
        return fileName;
    }

    /// <summary>
    /// A null content gives a null id, which GetContentDownloadRootPath in turn maps to null.
    /// </summary>
    public static string GetSafeIdFromContentInfo(ContentInfo content) {
        if (content == null) {
            return null;
        }

        return content.SafeId;
    }

    /// <summary>
    /// Encodes the texture as JPG and writes it to path, replacing any file already there; a null
    /// texture writes nothing.
    /// </summary>
    public static void SaveTextureToJPGFile(Texture2D texture, string path) {
        if (texture == null) {
            return;
        }

        var jpgData = texture.EncodeToJPG();
        File.WriteAllBytes(path, jpgData);
    }

    /// <summary>
    /// PNG counterpart of SaveTextureToJPGFile, with the same null handling.
    /// </summary>
    public static void SaveTextureToPNGFile(Texture2D texture, string path) {
        if (texture == null) {
            return;
        }

        var pngData = texture.EncodeToPNG();
        File.WriteAllBytes(path, pngData);
    }

    /// <summary>
    /// Calls back with a map from URL to bytes, where a failed URL is stored with a null value. An
    /// empty list calls back at once, and the loop below then starts nothing, so the callback still
    /// runs once.
    /// </summary>
    public static void DownloadByteAssets(List<string> urlList, System.Action<Dictionary<string, byte[]>> callback) {
        var resultAssetDic = new Dictionary<string, byte[]>();
        if (urlList.Count == 0) {
            callback(resultAssetDic);
        }

        // Each completion raises finishedCount, and the callback fires on the completion that
        // makes it equal count, e.g. the third of three.
        var count = urlList.Count;
        var finishedCount = 0;
        urlList.ForEach((url) => {
                            DownloadByteAsset(url, (asset) => {
                                                       finishedCount++;
                                                       resultAssetDic.SetAddValue(url, asset);
                                                       if (finishedCount == count) {
                                                           callback(resultAssetDic);
                                                       }
                                                   });
                        });
    }

    /// <summary>
    /// Passes Data on success and null on failure, so a caller can tell failures apart only by
    /// null.
    /// </summary>
    public static void DownloadByteAsset(string url,
                                         System.Action<byte[]> callback) {
        var downloader = new ByteAssetDownloader(url);
        downloader.StartDownload((success, error) => {
                                     if (success) {
                                         callback(downloader.Data);
                                     }
                                     else {
                                         callback(null);
                                     }
                                 });
    }
}
