/// <summary>
/// Holds an ID that only this class can set, assigned once in the constructor; subclasses must
/// supply their own debug text.
/// </summary>
public abstract class DebugInfoBase {
    public DebugInfoBase(string id) {
        ID = id;
    }

    public string ID {
        get;
        private set;
    }

    public abstract string ToDebugString();
}
