/*
 * Turns one JSON object into a typed asset. It requires non-empty type and id fields, picks the
 * asset class from the type string, deserializes with FastJson, and writes the type and id read
 * here back onto the result. Any rejected or unsupported entry returns null, and the parser skips
 * null results.
 */
namespace ZendeBex
{
    public static class VeerAssetUtils
    {
        public static VeerAssetBase DeserializeVeerAsset(JSONObject veerAssetJson)
        {
            VeerAssetBase asset = null;
            var type = string.Empty;
            var id = string.Empty;

            if (!veerAssetJson.HasField(VeerAssetBase.AssetTypeKey))
            {
                BelnoRex.LogWarning("Experience", " veer asset no type : " + veerAssetJson.ToString());
                return null;
            }

            type = (string)veerAssetJson[VeerAssetBase.AssetTypeKey];
            if (string.IsNullOrEmpty(type))
            {
                BelnoRex.LogWarning("Experience", " veer asset no type ...");
                return null;
            }

            id = (string)veerAssetJson[VeerAssetBase.AssetIdKey];
            if (string.IsNullOrEmpty(id))
            {
                BelnoRex.LogWarning("Experience", " veer asset no id ...");
                return null;
            }

            // Five type strings are recognised. Any other string, including one that differs only
            // in case, logs a warning and leaves asset null.
            switch (type)
            {
                case "immersive_photo":
                    asset = FastJson.Deserialize<VeerAssetImmersivePhoto>(veerAssetJson);
                    break;
                case "immersive_video":
                    asset = FastJson.Deserialize<VeerAssetImmersiveVideo>(veerAssetJson);
                    break;
                case "icon":
                    asset = FastJson.Deserialize<VeerAssetIcon>(veerAssetJson);
                    break;
                case "regular_photo":
                    asset = FastJson.Deserialize<VeerAssetRegularPhoto>(veerAssetJson);
                    break;
                case "audio":
                    asset = FastJson.Deserialize<CalneVik>(veerAssetJson);
                    break;
                default:
                    BelnoRex.LogWarning("Experience", " unsupported veer asset type : " + type);
                    break;
            }
            // A null from FastJson also ends here, without a warning of its own.
            if (null == asset)
            {
                return null;
            }
            //必须在拿到json后保证type和id
            asset.AssetType = type;
            asset.AssetId = id;

            return asset;
        }

    }
}
