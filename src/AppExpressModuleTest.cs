/*
 * Defines a GUI test class whose only test case is empty.
 */
using UnityEditor;
using UnityEngine;
using VeerYeast;

public class AppExpressModuleTest : GUITestBase
{
    #region TestCase

    public void Test_ShowTempletePanel()
    {
    }
    #endregion
}
