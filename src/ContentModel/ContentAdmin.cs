using System.Collections.Generic;

/// <summary>
/// Keeps one ContentInfo per SafeId, so every list and panel that shows a content shares the same
/// object (and sees e.g. a like made in the player).
/// </summary>
public static class ContentAdmin
{
    private static readonly Dictionary<string, ContentInfo> _ContentDic = new Dictionary<string, ContentInfo>();

    /// <summary>
    /// Returns the registered content for this SafeId, refreshed with the given one, or registers
    /// and returns the given one. A null content, or one without SafeId, is returned as it is.
    /// </summary>
    public static ContentInfo RegisterContent(ContentInfo content)
    {
        if (content == null || string.IsNullOrEmpty(content.SafeId))
        {
            return content;
        }
        lock (_ContentDic)
        {
            ContentInfo registeredContent;
            if (_ContentDic.TryGetValue(content.SafeId, out registeredContent))
            {
                if (registeredContent != content)
                {
                    registeredContent.RefreshByContentInfo(content);
                }
                return registeredContent;
            }
            _ContentDic.Add(content.SafeId, content);
            return content;
        }
    }
}
