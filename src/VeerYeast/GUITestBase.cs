using UnityEngine;

/// <summary>
/// Base of the in-app test panels. TestModule collects the GUITestBase components on its own
/// GameObject, and TestModule.GUIInternal turns each "Test_" method of a panel into a button.
/// </summary>
public class GUITestBase : MonoBehaviour
{
}
