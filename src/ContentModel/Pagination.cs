/// <summary>
/// The "pagination" block of a paginated list reply. Public field names are the JSON keys.
/// </summary>
public class Pagination
{
    public int page;

    public int per;

    public Pagination Clone()
    {
        return (Pagination)MemberwiseClone();
    }

    public string ToDebugString()
    {
        return "page : " + page + " per : " + per;
    }
}
