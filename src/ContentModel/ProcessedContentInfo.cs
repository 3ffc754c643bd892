/// <summary>
/// A content from an api reply together with the request it came from.
/// </summary>
public class ProcessedContentInfo
{
    public ContentInfo Content;

    public ContentSource ContentSource;
}

/// <summary>
/// Where a content came from; the subclass tells which kind of request.
/// </summary>
public abstract class ContentSource
{
}

public class ContentSourceObjectApi : ContentSource
{
    public ObjectApiInstance ObjectApiInstance;
}

public class ContentSourceListApi : ContentSource
{
    public ListApiInstance ListApiInstance;
}

public class ContentSourcePaginatedListApi : ContentSource
{
    /// <summary>
    /// Zero-based position of the content in its page.
    /// </summary>
    public int IndexInPage;

    public PaginatedListApiInstance PaginatedListApi;
}
