/// <summary>
/// A collection of contents as the server sends it: the entity of a "Collection" content and the
/// item of the collection search. Public field names are the JSON keys.
/// </summary>
public class CollectionInfo
{
    public int content_count;
}
