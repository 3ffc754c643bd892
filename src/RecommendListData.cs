/*
 * Holds a success flag and a list of recommended videos.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecommendListData
{
    public bool success;
    public List<VideoInfo> videos;
}
