using System;
using System.IO;
using BestHTTP;
using UnityEngine;

public class DownloadedContent
{
		protected DownloadedContent()
		{
		}

		public string SafeId { get; set; }

		public string EntityType { get; set; }

		public ContentInfo DownloadContentInfo { get; set; }

		/// <summary>
		/// Wraps a live ContentInfo; SafeId and EntityType are copied from it, so Check compares
		/// them against the same object.
		/// </summary>
		public static DownloadedContent CreateDownloadedContentByContent(ContentInfo content)
		{
			DownloadedContent downloadedContent = new DownloadedContent();
			downloadedContent.SafeId = content.SafeId;
			downloadedContent.EntityType = content.EntityType;
			downloadedContent.DownloadContentInfo = content;
			return downloadedContent;
		}

		/// <summary>
		/// Rebuilds a record from its stored id/type pair. DownloadContentInfo stays null when the
		/// folder or info file is missing or fails to deserialize, so Check later returns false
		/// instead of this throwing.
		/// </summary>
		public static DownloadedContent CreateDownloadedContentByExternal(DownloadedContentExternal external)
		{
			DownloadedContent downloadedContent = new DownloadedContent();
			downloadedContent.SafeId = external.SafeId;
			downloadedContent.EntityType = external.EntityType;
			string contentDownloadRootPath = ContentDownloadUtilities.GetContentDownloadRootPath(external.SafeId);
			if (!Directory.Exists(contentDownloadRootPath))
			{
				BelnoRex.LogWarning("downloaded content folder not exist : " + contentDownloadRootPath);
				return downloadedContent;
			}
			// Plain concatenation, so the root path must already end with a separator.
			string contentInfoPath = contentDownloadRootPath + "37ea3eb6ee3190a";
			if (!System.IO.File.Exists(contentInfoPath))
			{
				BelnoRex.LogWarning("downloaded content info file not exist : " + contentDownloadRootPath);
				return downloadedContent;
			}
			try
			{
				downloadedContent.DownloadContentInfo = ContentUtils.ContentDeserialize(System.IO.File.ReadAllText(contentInfoPath));
			}
			catch (Exception ex)
			{
				BelnoRex.LogWarning("deserialize downloaded content failed : " + contentInfoPath);
				BelnoRex.LogWarning(ex.Message);
				downloadedContent.DownloadContentInfo = null;
			}
			return downloadedContent;
		}

		/// <summary>
		/// True only if the stored info matches the recorded entity type and, for Video and Photo,
		/// the first media file exists locally with exactly the recorded byte size. Experience
		/// needs no file; any other type fails.
		/// </summary>
		public bool Check()
		{
			if (DownloadContentInfo == null)
			{
				return false;
			}
			// Guards against an info file whose type disagrees with the type the record was saved
			// under.
			if (DownloadContentInfo.EntityType != EntityType)
			{
				return false;
			}
			if (DownloadContentInfo.EntityType == "Video")
			{
				VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(DownloadContentInfo);
				if (videoInfo.media == null || videoInfo.media.Count == 0)
				{
					return false;
				}
				if (string.IsNullOrEmpty(videoInfo.media[0].url))
				{
					return false;
				}
				if (!System.IO.File.Exists(Uri.UnescapeDataString(videoInfo.media[0].url).ToUrl().LocalPath))
				{
					return false;
				}
				FileInfo fileInfo = new FileInfo(Uri.UnescapeDataString(videoInfo.media[0].url).ToUrl().LocalPath);
				// A partial or overgrown file fails here, so an interrupted download never counts
				// as complete.
				if (fileInfo.Length != videoInfo.media[0].size)
				{
					return false;
				}
				return true;
			}
			if (DownloadContentInfo.EntityType == "Photo")
			{
				ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(DownloadContentInfo);
				if (imageInfo.media == null || imageInfo.media.Count == 0)
				{
					return false;
				}
				if (string.IsNullOrEmpty(imageInfo.media[0].url))
				{
					return false;
				}
				// Unlike the video branch, this unescapes the local path rather than the URL; both
				// paths must keep working for stored photo URLs.
				if (!System.IO.File.Exists(Uri.UnescapeDataString(imageInfo.media[0].url.ToUrl().LocalPath)))
				{
					return false;
				}
				FileInfo fileInfo2 = new FileInfo(Uri.UnescapeDataString(imageInfo.media[0].url.ToUrl().LocalPath));
				if (fileInfo2.Length != imageInfo.media[0].size)
				{
					return false;
				}
				return true;
			}
			if (DownloadContentInfo.EntityType == "Experience")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Needs DownloadContentInfo to be non-null; call it only on records that passed Check or
		/// were made from content.
		/// </summary>
		public DownloadedContentExternal GetExternal()
		{
			DownloadedContentExternal downloadedContentExternal = new DownloadedContentExternal();
			downloadedContentExternal.SafeId = DownloadContentInfo.SafeId;
			downloadedContentExternal.EntityType = DownloadContentInfo.EntityType;
			return downloadedContentExternal;
		}
}

public class DownloadedContentExternal
{
		public DownloadedContentExternal()
		{
		}

		public string SafeId { get; set; }

		public string EntityType { get; set; }
}

/// <summary>
/// Downloads one URL to one file, resuming from the file's current length. A static table keyed by
/// path, whatever its case, allows one active downloader per target file.
/// </summary>
public class LargeFileDownloader
{
		public LargeFileDownloader()
		{
		}

		/// <summary>
		/// startByte -1 resumes from the existing file size, 0 deletes the file and starts over, a
		/// positive value resumes from that offset.
		/// </summary>
		public void Start(string url, string saveFilePath, string saveFileName, LargeFileDownloadCallback downloadCallback, long startByte = -1L)
		{
			if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(saveFilePath) || string.IsNullOrEmpty(saveFileName))
			{
				BelnoRex.LogWarning("download", "LargeFileDownloader: url or saveFilePath or saveFileName is empty");
			}
			else
			{
				if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
				{
					BelnoRex.LogWarning("download", "LargeFileDownloader: Invalid URL " + url);
					return;
				}
				if (!Directory.Exists(saveFilePath))
				{
					Directory.CreateDirectory(saveFilePath);
				}
				// The table ignores the key's case, so paths that differ only in case count as the
				// same file; the file itself is written at the path as given.
				_FileSavePath = Path.Combine(saveFilePath, saveFileName);
				// A second Start for a path already registered stops the old downloader and
				// removes the entry without adding this one, so this instance is not tracked in
				// the table.
				if (LargeFileDownloader._LargeFileDownloaders.ContainsKey(_FileSavePath))
				{
					BelnoRex.LogWarning("download", "LargeFileDownloader: There is already a Downloader for file " + _FileSavePath);
					LargeFileDownloader._LargeFileDownloaders[_FileSavePath].Stop();
					LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
				}
				else
				{
					LargeFileDownloader._LargeFileDownloaders.Add(_FileSavePath, this);
				}
				_Callback = downloadCallback;
				if (_Headreq != null)
				{
					_Headreq.Abort();
					_Headreq = null;
				}
				if (_Req != null)
				{
					_Req.Abort();
				}
				// Counters reset before the HEAD request; Size stays 0 if the server sends no
				// content-length.
				Downloaded = 0L;
				Size = 0L;
				_Start = startByte;
				// The HEAD request only learns the total size; the body is fetched afterwards in
				// SendDownloadRequest.
				_Headreq = new HTTPRequest(new Uri(url), HTTPMethods.Head, false, true, OnHTTPHeadCallback);
				_Headreq.Send();
			}
		}

		public void Stop()
		{
			if (_Headreq != null)
			{
				_Headreq.Abort();
				_Headreq = null;
			}
			if (_Req != null)
			{
				_Req.Abort();
				_Req = null;
			}
			_Status = LargeFileDownloadStatus.Stopped;
		}

		private void OnHTTPHeadCallback(HTTPRequest request, HTTPResponse response)
		{
			if (request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
			{
				_Status = LargeFileDownloadStatus.Error;
				LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
				BelnoRex.Log("download", "LargeFileDownloader: HEAD request failed");
				_Headreq = null;
				if (_Callback != null)
				{
					_Callback(_Status, Downloaded, Size);
				}
				return;
			}
			if (request.State == HTTPRequestStates.Aborted)
			{
				_Status = LargeFileDownloadStatus.Stopped;
				LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
				_Headreq = null;
				if (_Callback != null)
				{
					_Callback(_Status, Downloaded, Size);
				}
				return;
			}
			if (request.State == HTTPRequestStates.Finished)
			{
				string firstHeaderValue = response.GetFirstHeaderValue("content-length");
				if (!string.IsNullOrEmpty(firstHeaderValue))
				{
					Size = long.Parse(firstHeaderValue);
				}
				// CurrentUri is used so the body request targets the URI the HEAD request finished
				// on.
				string originalString = request.CurrentUri.OriginalString;
				_Headreq = null;
				SendDownloadRequest(originalString);
			}
		}

		private void SendDownloadRequest(string url)
		{
			// Resume mode: an existing file equal to a known Size reports Finished with no request,
			// and one larger than it reports Error.
			if (_Start == -1L || _Start < 0L)
			{
				if (System.IO.File.Exists(_FileSavePath))
				{
					FileInfo fileInfo = new FileInfo(_FileSavePath);
					Downloaded = fileInfo.Length;
					if (Size > 0L && fileInfo.Length > Size)
					{
						_Status = LargeFileDownloadStatus.Error;
						BelnoRex.LogWarning("LargeFileDownloader: File existed is larger than downloading file");
						if (_Callback != null)
						{
							_Callback(_Status, Downloaded, Size);
						}
						return;
					}
					if (Size > 0L && fileInfo.Length == Size)
					{
						_Status = LargeFileDownloadStatus.Finished;
						Downloaded = fileInfo.Length;
						if (_Callback != null)
						{
							_Callback(_Status, Downloaded, Size);
						}
						return;
					}
				}
			}
			else if (_Start == 0L)
			{
				if (System.IO.File.Exists(_FileSavePath))
				{
					System.IO.File.Delete(_FileSavePath);
				}
				Downloaded = 0L;
			}
			else if (_Start > 0L)
			{
				if (!System.IO.File.Exists(_FileSavePath))
				{
					Downloaded = 0L;
				}
				else
				{
					FileInfo fileInfo2 = new FileInfo(_FileSavePath);
					// A size mismatch is only logged; Downloaded still takes _Start, so the Range
					// header uses the caller's offset.
					if (fileInfo2.Length != _Start)
					{
						BelnoRex.LogWarning("download", "LargeFileDownloader: Specified startByte is not match the existed file size");
					}
					Downloaded = _Start;
				}
			}
			_Req = new HTTPRequest(new Uri(url), false, true, OnHTTPCallback);
			_Req.IsKeepAlive = false;
			// Streaming in 20480-byte fragments keeps large files out of memory; the cache is
			// disabled so partial bodies are never served back.
			_Req.UseStreaming = true;
			_Req.StreamFragmentSize = _BufferSize;
			_Req.DisableCache = true;
			// A Range header goes out only when resuming, e.g. Downloaded 5,000,000 asks for bytes
			// from 5,000,000 onward.
			if (Downloaded > 0L)
			{
				_Req.SetRangeHeader(Downloaded);
			}
			_Req.Send();
		}

		private void OnHTTPCallback(HTTPRequest request, HTTPResponse response)
		{
			try
			{
				if (request.State == HTTPRequestStates.Processing)
				{
					// Checked before writing each batch, so reaching a known Size finishes the
					// download even while the request is still processing.
					if (Size > 0L && Downloaded == Size)
					{
						_Status = LargeFileDownloadStatus.Finished;
						LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
						request = null;
						if (_Callback != null)
						{
							_Callback(_Status, Downloaded, Size);
						}
						return;
					}
					if (Size > 0L && Downloaded > Size)
					{
						_Status = LargeFileDownloadStatus.Error;
						BelnoRex.Log("download", "LargeFileDownloader: File existed is larger than downloading file");
						LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
						request = null;
						if (_Callback != null)
						{
							_Callback(_Status, Downloaded, Size);
						}
						return;
					}
					ProcessFragments(response.GetStreamedFragments());
					_Status = LargeFileDownloadStatus.Downloading;
					if (_Callback != null)
					{
						_Callback(_Status, Downloaded, Size);
					}
				}
				else if (request.State == HTTPRequestStates.Finished)
				{
					if (response.IsSuccess)
					{
						ProcessFragments(response.GetStreamedFragments());
						if (response.IsStreamingFinished)
						{
							_Status = LargeFileDownloadStatus.Finished;
							LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
							request = null;
							if (_Callback != null)
							{
								_Callback(_Status, Downloaded, Size);
							}
						}
						else
						{
							_Status = LargeFileDownloadStatus.Downloading;
							if (_Callback != null)
							{
								_Callback(_Status, Downloaded, Size);
							}
						}
					}
					else
					{
						_Status = LargeFileDownloadStatus.Error;
						LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
						request = null;
						if (_Callback != null)
						{
							_Callback(_Status, Downloaded, Size);
						}
					}
				}
				else if (request.State == HTTPRequestStates.Aborted)
				{
					_Status = LargeFileDownloadStatus.Stopped;
					LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
					request = null;
					if (_Callback != null)
					{
						_Callback(_Status, Downloaded, Size);
					}
				}
				else if (request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.ConnectionTimedOut)
				{
					_Status = LargeFileDownloadStatus.Error;
					LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
					request = null;
					if (_Callback != null)
					{
						_Callback(_Status, Downloaded, Size);
					}
				}
			}
			catch (Exception ex)
			{
				BelnoRex.LogWarning("download", ex.Message);
				BelnoRex.LogWarning("download", ex.StackTrace);
				_Status = LargeFileDownloadStatus.Error;
				LargeFileDownloader._LargeFileDownloaders.Remove(_FileSavePath);
				request = null;
				if (_Callback != null)
				{
					_Callback(_Status, Downloaded, Size);
				}
			}
		}

		/// <summary>
		/// Appends every fragment in order, then adds their total length to Downloaded; e.g.
		/// fragments of 20480 and 1000 bytes add 21480.
		/// </summary>
		private void ProcessFragments(System.Collections.Generic.List<byte[]> fragments)
		{
			if (fragments == null || fragments.Count <= 0)
			{
				return;
			}
			int appendedBytes = 0;
			using (FileStream fileStream = new FileStream(_FileSavePath, System.IO.FileMode.Append))
			{
				for (int i = 0; i < fragments.Count; i++)
				{
					fileStream.Write(fragments[i], 0, fragments[i].Length);
				}
			}
			for (int i = 0; i < fragments.Count; i++)
			{
				appendedBytes += fragments[i].Length;
			}
			Downloaded += appendedBytes;
		}

		private const int _BufferSize = 20480;

		private static System.Collections.Generic.Dictionary<string, LargeFileDownloader> _LargeFileDownloaders = new System.Collections.Generic.Dictionary<string, LargeFileDownloader>(StringComparer.OrdinalIgnoreCase);

		private HTTPRequest _Req;

		private HTTPRequest _Headreq;

		public long Downloaded;

		public long Size;

		private string _FileSavePath = string.Empty;

		private LargeFileDownloadStatus _Status;

		private LargeFileDownloadCallback _Callback;

		private long _Start = -1L;
}
