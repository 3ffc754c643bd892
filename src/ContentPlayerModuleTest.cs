/*
 * Declares an empty GUITestBase subclass with no test methods of its own.
 */
using UnityEngine;

public class ContentPlayerModuleTest : GUITestBase
{
}
