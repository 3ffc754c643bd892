/*
 * Test hooks that pass the current cache usage to BelnoRex.Log and apply TargetCapacity as the
 * cache limit.
 */
using UnityEngine;

public class DynamicResourceModuleTest : GUITestBase {

    public ulong TargetCapacity = 1000000;

    public void Test_ShowCurrentCapacity()
    {
        BelnoRex.Log(" CurrentUsedCapacity : " + DynamicResourceModule.CurrentUsedCapacity);
    }
    public void Test_SetCapacity()
    {
        DynamicResourceModule.SetCapacity(TargetCapacity);
    }
}
