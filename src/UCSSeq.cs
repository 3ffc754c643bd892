/// <summary>
/// Four int fields, ucsSeq1 to ucsSeq4, grouped into one value type.
/// </summary>
internal struct UCSSeq
{
    public int ucsSeq1;
    public int ucsSeq2;
    public int ucsSeq3;
    public int ucsSeq4;
}
