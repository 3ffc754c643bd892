using System;
using System.Collections.Generic;

namespace VeerRegister
{
    /// <summary>
    /// The player panel class for each content type and view type. AppExpressModule finds the scene
    /// instance of each class; the local types share one 2D panel between portrait and landscape,
    /// and the two local tools (screenshot, photo orientation) keep their panel in every view.
    /// </summary>
    public static class UIRegister
    {
        public static Dictionary<EEntityType, Dictionary<EViewType, Type>> UIRootDic = new Dictionary<EEntityType, Dictionary<EViewType, Type>>
        {
            { EEntityType.Video, Views(typeof(VideoPortraitPanel), typeof(VideoLandscapePanel), typeof(VideoVRPanel)) },
            { EEntityType.Image, Views(typeof(ImagePortraitPanel), typeof(ImageLandscapePanel), typeof(ImageVRPanel)) },
            { EEntityType.Experience, Views(typeof(ExperiencePortraitPanel), typeof(ExperienceLandscapePanel), typeof(ExperienceVRPanel)) },
            { EEntityType.LocalVideo, Views(typeof(LocalVideoPanel), typeof(LocalVideoPanel), typeof(LocalVideoVRPanel)) },
            { EEntityType.LocalImage, Views(typeof(LocalImagePanel), typeof(LocalImagePanel), typeof(LocalImageVRPanel)) },
            { EEntityType.LocalVideoScreenshot, Views(typeof(LocalVideoScreenshotPanel), typeof(LocalVideoScreenshotPanel), typeof(LocalVideoScreenshotPanel)) },
            { EEntityType.LocalImageOrientation, Views(typeof(LocalImageOrientPanel), typeof(LocalImageOrientPanel), typeof(LocalImageOrientPanel)) },
        };

        private static Dictionary<EViewType, Type> Views(Type portrait, Type landscape, Type vr)
        {
            return new Dictionary<EViewType, Type>
            {
                { EViewType.Portrait, portrait },
                { EViewType.Landscape, landscape },
                { EViewType.VR, vr },
            };
        }
    }
}
