/*
 * Holds shared position and rotation presets for the UI roots, player controls, dock and keyboard,
 * plus helpers that derive new placements. The left and right root presets mirror each other, with
 * x of ±892.0701 and y rotation of ±40.
 */
using UnityEngine;

public static class ExpressLayoutConst
{
    #region Root Position
    public static TransHolder RootLeftDefTrans = new TransHolder(new Vector3(-892.0701f,-105f,792.8792f),new Vector3(0.0f,-40f,0.0f));
    public static TransHolder RootMiddleDefTrans = new TransHolder(new Vector3(0,-105f,968f),Vector3.zero);
    public static TransHolder RootRightDefTrans = new TransHolder(new Vector3(892.0701f,-105f,792.8792f),new Vector3(0.0f,40f,0.0f));
    #endregion


    #region PlayerView
    public static TransHolder CollapsedPlayerControlTrans = new TransHolder(new Vector3(0,311f,1000f),new Vector3(-20f,0,0));
    #endregion

    #region Dock

    public static TransHolder DockTrans = new TransHolder(new Vector3(0,-569f,956f),new Vector3(25f,0,0));

    #endregion

    #region Popup 窗口类

    #region Keyboard 键盘输入
    public static TransHolder KeyboardTrans = new TransHolder(new Vector3(0,-469f,800f),new Vector3(0,0,0));
    #endregion

    #endregion


    #region util


    /// <summary>
    /// Moves the position 20 units against the holder's facing and keeps the rotation; with
    /// rotation zero, (0,-105,968) becomes (0,-105,948).
    /// </summary>
    public static TransHolder MoveForwardTiny(TransHolder inHolder)
    {
        Quaternion quaternion = Quaternion.Euler(inHolder.RotationEuler);
        Vector3 vector = quaternion * Vector3.forward;
        return new TransHolder(inHolder.Position + vector * -20.0f, inHolder.RotationEuler);
    }

    /// <summary>
    /// Places a point distance units along q's forward and turns it to face the origin; identity
    /// and 1000 give position (0,0,1000) and euler (0,180,0).
    /// </summary>
    public static TransHolder RotationDistance(Quaternion q, float distance)
    {
        Vector3 position = q * Vector3.forward * distance;
        Vector3 euler = Quaternion.LookRotation(-position).eulerAngles;
        return new TransHolder(position, euler);
    }
    #endregion

}
