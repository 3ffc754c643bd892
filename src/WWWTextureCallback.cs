/*
 * Callback that gives a success flag and the loaded Texture2D.
 */
using UnityEngine;

public delegate void WWWTextureCallback(bool success, Texture2D texture);
