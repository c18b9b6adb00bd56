/*
 * Loads two loop tables from Resources into mGameData at Awake: the weight of each loop type into
 * loopBattleDic and the durability for each ID into loopDurabilityDic. Both files are JSON arrays
 * of objects with ID and Weight fields.
 */
using UnityEngine;
using SimpleJson;

public class LoopManager : MonoBehaviour {
    void Awake()
    {
        InitLoopDataInfo();
        GetLoopDurability();
    }
    #region 获取循环关的类型及发生的权重
    void InitLoopDataInfo()
    {
        TextAsset RewardText;
        RewardText = Resources.Load<TextAsset>("config/LoopWeight");
        if (RewardText.text != null)
        {
            JsonArray jgs = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(RewardText.text);
            for (int i = 0; i < jgs.Count; i++)
            {
                LoopBattle LoopInfo = new LoopBattle();
                JsonObject jd = jgs[i] as JsonObject;
                LoopInfo.ID = jd.GetString("ID");
                LoopInfo.weight = jd.GetInt("Weight");
                // Entries are keyed by array position as "Loop_0", "Loop_1" and so on, not by
                // their ID field.
                mGameData.loopBattleDic.Add("Loop_"+i, LoopInfo);
            }
        }
    }
    #endregion
    #region 获取循环关的耐久度
    void GetLoopDurability()
    {
        TextAsset RewardText;
        RewardText = Resources.Load<TextAsset>("config/LoopDurability");
        if (RewardText.text != null)
        {
            JsonArray jgs = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(RewardText.text);
            for (int i = 0; i < jgs.Count; i++)
            {   
                JsonObject jd = jgs[i] as JsonObject;
                string LoopID = jd.GetString("ID");
                int LoopWeight = jd.GetInt("Weight");
                // Here the ID field itself is the key, and its Weight value is stored as the
                // durability.
                mGameData.loopDurabilityDic.Add(LoopID, LoopWeight);
            }
        }
    }
    #endregion
}
