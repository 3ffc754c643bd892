public static class GameObjectLayerUtils
{
    /// <summary>
    /// The Unity layer index; EGameObjectLayer values are the indices themselves.
    /// </summary>
    public static int GetLayerId(EGameObjectLayer layer)
    {
        return (int)layer;
    }
}
