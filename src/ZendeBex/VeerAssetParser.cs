/*
 * Keeps the assets of one or more JSON arrays in a dictionary keyed by asset id. Each array is
 * parsed, every element goes through VeerAssetUtils.DeserializeVeerAsset, and entries that come
 * back with an id are stored. InitByAssetString starts from an empty dictionary, while
 * AddAssetAdditional adds to the current one. AssetJson keeps the last array parsed, and ToJson
 * rebuilds an array from the stored objects.
 */
using System.Collections.Generic;

namespace ZendeBex
{
    public class VeerAssetParser
    {
        private Dictionary<string, VeerAssetBase> _AssetDic;
        public VeerAssetParser()
        {
            _AssetDic = new Dictionary<string, VeerAssetBase>();
        }

        public void ClearAsset()
        {
            AssetJson = null;
            _AssetDic.Clear();
        }

        public JSONObject AssetJson { get; private set; }
        public bool InitByAssetString(string assetJsonString, out JSONObject assetJson)
        {
            // Clearing comes before parsing, so a string that fails to parse leaves the parser
            // empty rather than holding its earlier assets.
            ClearAsset();
            assetJson = null;
            var bParseRes = ParseAssetString(assetJsonString, out assetJson);
            if (!bParseRes)
            {
                assetJson = null;
                return false;
            }
            AssetJson = assetJson;
            for (int i = 0; i < assetJson.Count; i++)
            {
                var asset = VeerAssetUtils.DeserializeVeerAsset(assetJson[i]);
                if (null != asset)
                {
                    TryAddAsset(asset);
                }
            }
            return true;
        }

        public bool AddAssetAdditional(string assetJsonString, out JSONObject assetJson)
        {
            assetJson = null;
            var bParseRes = ParseAssetString(assetJsonString, out assetJson);
            if (!bParseRes)
            {
                assetJson = null;
                return false;
            }
            // AssetJson now holds only this batch while the dictionary keeps earlier assets too,
            // so AssetJson and ToJson can list different sets.
            AssetJson = assetJson;
            for (int i = 0; i < assetJson.Count; i++)
            {
                var asset = VeerAssetUtils.DeserializeVeerAsset(assetJson[i]);
                if (null != asset)
                {
                    TryAddAsset(asset);
                }
            }
            return true;
        }

        private bool ParseAssetString(string assetJsonString, out JSONObject assetJson)
        {
            assetJson = JSONObject.Create(assetJsonString);
            // A null result returns false with assetJson still set, and the callers reset it to
            // null themselves. A non-array result is set to null here.
            if (true == assetJson.IsNull)
            {
                return false;
            }
            if (!assetJson.IsArray)
            {
                assetJson = null;
                return false;
            }
            return true;
        }

        private void TryAddAsset(VeerAssetBase asset)
        {
            var assetId = asset.AssetId;
            if (string.IsNullOrEmpty(assetId))
            {
                BelnoRex.LogWarning(" try add veer asset with no id ...");
                return;
            }
            // Assets are keyed by AssetId, which is the key GetAsset looks up.
            _AssetDic.SetAddValue(assetId, asset);
        }

        /// <summary>
        /// Returns the dictionary itself, so changes made by a caller change this parser's
        /// contents.
        /// </summary>
        public Dictionary<string, VeerAssetBase> GetAssetDic()
        {
            return _AssetDic;
        }

        public VeerAssetBase GetAsset(string assetId)
        {
            if (string.IsNullOrEmpty(assetId))
            {
                return null;
            }
            if (_AssetDic.ContainsKey(assetId))
            {
                return _AssetDic[assetId];
            }
            return null;
        }

        public JSONObject ToJson()
        {
            var jsonArray = JSONObject.Create("[]");
            if (null != _AssetDic)
            {
                foreach (var item in _AssetDic)
                {
                    jsonArray.Add(item.Value.ToJson());
                }
            }
            return jsonArray;
        }

        public string Serialize()
        {
            return ToJson().ToString();
        }

    }
}
