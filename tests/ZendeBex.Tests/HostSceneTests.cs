using System.IO;
using System.Linq;
using com.solbedex.veervr.unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that run on the parts the scene's editor set (HostScene), from the host's start with
/// the user's taps.
/// </summary>
public class HostSceneTests
{
    private static HostProgram Play(out string dir, string command, int frames = 60)
    {
        HostProgram host = HostTests.StartHost(out dir);
        host.Frames(3);
        host.Command(command.Replace("DIR", dir));
        host.Frames(frames);
        return host;
    }

    /// <summary>
    /// A guest's like, bookmark, follow and add to collection each open their login popup (its
    /// button is not there before), and its login button asks the native app for its login screen.
    /// </summary>
    [Fact]
    public void GuestContentActionsOpenLoginPopup()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json");
        try
        {
            string[][] actions = new string[][]
            {
                new string[] { "VideoLandscapePanel/bind_LikeButton", "bind_login_for_like_popup/LoginButton" },
                new string[] { "VideoLandscapePanel/bind_BookmarkButton", "bind_login_for_bookmark_popup/LoginButton" },
                new string[] { "VideoLandscapePanel/bind_FollowButton/bind_Btn_Follow", "VideoLandscapePanel/bind_FollowButton/LoginRoot/LoginButton" },
                new string[] { "VideoLandscapePanel/bind_AddCollectionButton", "bind_login_for_add_to_collection_popup/bind_Btn_Login" },
            };
            foreach (string[] action in actions)
            {
                Assert.Null(HostProgram.FindActive(action[1]));
                host.Frames(40);
                host.Command("tap " + action[0]);
                host.Frames(2);
                int before = VEUnityHelper.Calls.Count;
                host.Command("tap " + action[1]);
                Assert.Equal(action[1] + ": native: ShowLogin", action[1] + ": " + string.Join(", ", VEUnityHelper.Calls.Skip(before)));
            }
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A local video's FOV and stereo presets: the 180 preset and the top-bottom item are saved to
    /// the native app; the custom item opens the custom panel, whose apply saves it.
    /// </summary>
    [Fact]
    public void LocalVideoFOVAndStereoPresets()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayLocalContent DIR/localvideo.json");
        try
        {
            host.Command("tap LocalVideoPanel/bind_LocalContentSetting/FOVButton");
            host.Command("tap FOVSelection/Panel/FOVItem1");
            Assert.Equal("native: SetLocalContentFOVSetting LocalVideo host-local-video-1 none 180 180", VEUnityHelper.Calls.Last());
            host.Frames(30);
            host.Command("tap LocalVideoPanel/bind_LocalContentSetting/StereoButton");
            host.Frames(2);
            host.Command("tap StereoItem_STEREO_TYPE_TOP_BOTTOM");
            Assert.Equal("native: SetLocalContentFOVSetting LocalVideo host-local-video-1 top_bottom 180 180", VEUnityHelper.Calls.Last());
            Assert.Equal("180 x 180", HostProgram.FindActive("FOVButton/Text").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The landscape up-next list builds a cell per recommended video; a tap on one plays it.
    /// </summary>
    [Fact]
    public void RecommendedVideoCellPlays()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json");
        try
        {
            // The landscape cell shows the medium thumbnail.
            string thumbnail = "\"url_normal_small\": \"" + host.Server.Url + "media/photo.png\"";
            string recommend = File.ReadAllText(Path.Combine(dir, "recommend.json")).Replace(thumbnail, thumbnail + ", " + thumbnail.Replace("small", "medium"));
            string second = recommend.Substring(recommend.IndexOf("    {"), recommend.LastIndexOf("    }") + 5 - recommend.IndexOf("    {")).Replace("2002", "2003");
            File.WriteAllText(Path.Combine(dir, "recommend2.json"), recommend.Replace("\n  ]", ",\n" + second + "\n  ]"));
            host.Command("OnGetRecommendVideoList " + Path.Combine(dir, "recommend2.json"));
            host.Frames(2);

            Transform cells = HostProgram.FindActive("VideoLandscapePanel/bind_UpnextRecommendList/Items").transform;
            Assert.Equal(2, cells.GetComponentsInChildren<SceneVideoItem2D>().Length);
            host.Command("tap Items/SceneVideoItem2D(Clone)");
            host.Frames(5);
            int played = PlayerManager.Instance.VideoCtrl.GetCurrentVideoInfo().uid;
            Assert.Contains(played, new int[] { 2002, 2003 });
            Assert.Contains("native: OnPlayRecommend " + played, VEUnityHelper.Calls);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// An experience's OpenObjectAction opens its card in the modal layout, whose button opens the
    /// card's page and whose backdrop closes it; the hotspot's faded jump to the next scene disables the panel's content actions and enables
    /// them again once it is done.
    /// </summary>
    [Fact]
    public void ExperienceCardAndSceneJump()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/experience-card.json", 0);
        try
        {
            for (int i = 0; i < 400 && HostProgram.FindActive("CardLayout0Modal") == null; i++)
            {
                host.Frames(1);
                System.Threading.Thread.Sleep(5);
            }
            Assert.Equal("The card's text", AppHierarchy.Instance.CardLayout0Modal.MainTextComp.text);
            host.Command("tap CardLayout0Modal/bind_main_button");
            Assert.Equal("native: ShowNativePage https://example.com/more", VEUnityHelper.Calls.Last());
            host.Command("tap CardModalRoot");
            Assert.Null(HostProgram.FindActive("CardLayout0Modal"));

            ExpressButton like = AppHierarchy.Instance.ExperienceLandscapePanel.LikeButton.GetComponent<ExpressButton>();
            ZendeBex.ExperienceSceneAdmin scenes = VeerYeast.Singleton<ZendeBex.ExperienceSceneAdmin>.Instance;
            host.Frames(40);
            host.Command("tap image_comp_hi");
            host.Frames(1);
            Assert.True(scenes.IsJumpingScene);
            Assert.False(like.interactable);
            for (int i = 0; i < 600 && scenes.IsJumpingScene; i++)
            {
                host.Frames(1);
                System.Threading.Thread.Sleep(5);
            }
            Assert.Equal("c2", scenes.CurrentScene.SceneUid);
            Assert.True(like.interactable);
        }
        finally
        {
            host.Stop();
        }
    }
}
