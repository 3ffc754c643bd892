using System;
using System.Text;

public static class StringUtils
{
    [ThreadStatic]
    private static StringBuilder _PooledBuilder;

    /// <summary>
    /// A cleared builder shared per thread; it is valid until the next call on that thread, so
    /// read it (ToString) before asking for another.
    /// </summary>
    public static StringBuilder GetStringBuilderFromPool()
    {
        if (_PooledBuilder == null)
        {
            _PooledBuilder = new StringBuilder();
        }
        _PooledBuilder.Length = 0;
        return _PooledBuilder;
    }
}
