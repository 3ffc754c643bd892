/// <summary>
/// Contract for pooled objects: report whether the object is free, and react to being released or
/// reused.
/// </summary>
public interface IVeerObjectPoolItem
{
    bool IsFree();
    void InternalOnSetFree();
    void InternalOnSetUsing();
}
