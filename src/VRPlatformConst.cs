/*
 * Scene names for the editor, Daydream, Gear VR and Oculus platforms.
 */
using UnityEngine;

public static class VRPlatformConst
{
    public const string EditorSceneName = "MainForEditor";
    public const string DayDreamSceneName = "MainForDayDream";
    public const string GearVRSceneName = "MainForGearVR";
    public const string OculusSceneName = "MainForOculus";
}
