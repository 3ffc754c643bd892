/*
 * Central singleton for playing an experience. It stores the parsed script JSON, the asset JSON
 * and the script info, and holds settings shared by all experience objects: volume, interactivity,
 * the shared UI material and its global color. Calls run in order: ExperienceCoreInit, then
 * ParseExperienceScript and ParseExperienceAsset, then StartPlayExperience hands the script to the
 * scene admin, and StopPlayExperience clears the stored state. Its Update drives the scene admin's
 * update each frame.
 */
using UnityEngine;
using BelnoRexNameSpace;
using VeerYeast;

namespace ZendeBex
{
    public class ExperienceCoreAdmin : MonoSingleton<ExperienceCoreAdmin>
    {
        public static bool bStreamingMode = true;
        /// <summary>
        /// Parses the asset string on ParseExperienceAsset and has its assets cleared on stop.
        /// </summary>
        public VeerAssetParser AssetAdmin = new VeerAssetParser();

        private static JSONObject _ExperienceScriptJson;
        private static JSONObject _AssetJson;

        public static ExperienceScriptInfo CurrentExperienceScriptInfo { get; private set; }

        public static float ExperienceVolume
        {
            // The getter reads the player manager's media volume, while the setter pushes the
            // value to each registered IExperienceVolume, skipping null entries, and stores
            // nothing itself.
            get { return VeerYeast.Singleton<ContentPlayerModule>.Instance.PlayerManager.MediaVolume; }
            set
            {
                foreach (var volumeModule in ExperienceVolumeList)
                {
                    volumeModule?.SetVolume(value);
                }
            }
        }

        private static bool _bExperienceInteractable = false;

        public static bool bExperienceInteractable
        {
            get { return _bExperienceInteractable; }
            set
            {
                _bExperienceInteractable = value;
                // Turning off raycast blocking on the world canvas root's CanvasGroup stops UI
                // clicks on every world-canvas object under it.
                MonoSingleton<AppHierarchy>.Instance.ExperienceWorldCanvasRoot.CanvasGroup().blocksRaycasts = value;
            }
        }

        private static Material _ExperienceUguiGraphicMaterial = null;

        public static Material ExperienceUguiGraphicMaterial
        {
            get
            {
                if (_ExperienceUguiGraphicMaterial == null)
                {
                    // Created on first use as a copy of the hierarchy's material, so color changes
                    // affect only this copy and reach every graphic that uses it.
                    _ExperienceUguiGraphicMaterial = new Material(MonoSingleton<AppHierarchy>.Instance.ExperienceUguiGraphicMaterial);
                }
                return _ExperienceUguiGraphicMaterial;
            }
        }

        private static Color _ExperienceObjectGlobalColor = Color.black;

        public static Color ExperienceObjectGlobalColor
        {
            get
            {
                return _ExperienceObjectGlobalColor;
            }
            set
            {
                _ExperienceObjectGlobalColor = value;
                // Reading ExperienceUguiGraphicMaterial here creates the copy if needed, so the
                // color is applied even before any text exists.
                ExperienceUguiGraphicMaterial.color = value;
            }
        }

        public const int DEFAULT_RESOLUTION = 1080;
        public const string PREFER_RESOLUTION_KEY = "experience_prefer_resolution";

        public static int PreferResolution { get; private set; }

        public static void ExperienceCoreInit()
        {
            // Until ExperienceCoreInit runs, PreferResolution is 0; afterwards it comes from the
            // global config, with 1080 passed as the default.
            PreferResolution = DataModule.GetInt("config/global_config.json", PREFER_RESOLUTION_KEY, DEFAULT_RESOLUTION);
            UnityCoreExtension.GetAddComponent<PressAsNothingTag>(MonoSingleton<AppHierarchy>.Instance.ExperienceWorldCanvasRoot);
        }

        /// <summary>
        /// Modules register here to receive ExperienceVolume changes; null entries are tolerated by
        /// the setter.
        /// </summary>
        public static System.Collections.Generic.List<IExperienceVolume> ExperienceVolumeList = new System.Collections.Generic.List<IExperienceVolume>();

        private void Update()
        {
            Singleton<ExperienceSceneAdmin>.Instance.SceneManagerUpdate();
        }

        public bool ParseExperienceScript(string scriptString)
        {
            JSONObject experienceScriptJson = null;
            // A failed parse returns false and leaves the previously stored script untouched.
            bool bRet = TryParseExperienceScript(ref experienceScriptJson, scriptString);
            if (!bRet)
            {
                return false;
            }
            // The script is stored before validation, so a failed uid check still replaces it
            // while CurrentExperienceScriptInfo stays null.
            _ExperienceScriptJson = experienceScriptJson;

            CurrentExperienceScriptInfo = null;
            var experienceScriptPropertyInfoJson = _ExperienceScriptJson["properties"];
            var experienceScriptInfo = ExperienceScriptInfo.FromJson(experienceScriptPropertyInfoJson);
            // For example, "properties" without a uid makes this return false, but the stored JSON
            // is still what StartPlayExperience would pass on.
            if (string.IsNullOrEmpty(experienceScriptInfo.Euid))
            {
                BelnoRex.LogError("Experience", "Invalid experience json, uid is null or empty ...");
                return false;
            }
            CurrentExperienceScriptInfo = experienceScriptInfo;
            App.AddConsoleDebug("dramevik script info", experienceScriptInfo.ToDebugString());
            return true;
        }

        public bool ParseExperienceAsset(string assetString)
        {
            // The parser fills _AssetJson through the out parameter.
            if (!AssetAdmin.InitByAssetString(assetString, out _AssetJson))
            {
                return false;
            }
            return true;
        }

        public void StartPlayExperience()
        {
            // Hands over the script stored by the last ParseExperienceScript call, which is null
            // if none was parsed or after a stop.
            Singleton<ExperienceSceneAdmin>.Instance.SetExperienceScript(_ExperienceScriptJson);
        }

        public void StopPlayExperience()
        {
            // Listeners get the begin message while the state is still intact and the end message
            // after the scene admin has stopped.
            MessageHubModule.Post(this, "ExperienceMessage_OnBeginStopExperience");
            App.RemoveConsoleDebug("DramevikScriptInfo");
            App.RemoveConsoleDebugEntityInfo("ScriptInfo");
            MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.ClearAsset();
            _AssetJson = null;
            _ExperienceScriptJson = null;
            CurrentExperienceScriptInfo = null;

            Singleton<ExperienceSceneAdmin>.Instance.OnStopPlayExperience();

            MessageHubModule.Post(this, "ExperienceMessage_OnEndStopExperience");
        }

        private bool TryParseExperienceScript(ref JSONObject experienceJson, string text)
        {
            // Text that does not parse yields a null JSONObject, which is reported as false.
            experienceJson = JSONObject.Create(text, -2);

            if (experienceJson.IsNull)
            {
                return false;
            }
            return true;
        }
    }
}
