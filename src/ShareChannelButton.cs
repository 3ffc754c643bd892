/*
 * Tags a share button with the channel id that the share panels use for availability checks and
 * share calls.
 */
using UnityEngine;

public class ShareChannelButton : MonoBehaviour
{
    public string channelId;
}
