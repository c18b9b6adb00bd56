/*
 * Awake loads numbered level and H_Battle files from Resources into mGameData dictionaries and
 * keeps the names it found. The getters read those dictionaries back, so they rely on Awake having
 * run. LoadLevelUsingStr clears the tile parent and builds a level's tiles from a map string in
 * the form stored here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GracesGames._2DTileMapLevelEditor.Scripts.LevelBuilder
{
    //关卡读取与摆放，挂在MapRoot上
    public class LevelBuilder : MonoBehaviour
    {
        public List<Transform> _tiles;                  //图块预制体
        public GameObject TileLevelParent;              //图块父节点
        public GameObject oooo;
        public GameObject layerParent;
        public List<Transform> _LevelTran = new List<Transform>();   //当前关卡图块，自上而下
        public string[] levelCount;
        public string[] H_BattleCount;

        void Awake()
        {
            // Level maps go to gameDataDic and full level JSON to gameBattleLevel. H_Battle maps
            // go to gameH_Battle and their JSON to gameH_BattleGift.
            levelCount = LoadFiles("Levels/level", "level", mGameData.gameDataDic, mGameData.gameBattleLevel);
            H_BattleCount = LoadFiles("H_Battle/Map_", "Map_", mGameData.gameH_Battle, mGameData.gameH_BattleGift);
        }

        //按序号读取关卡文件直到缺失：地图存入maps，整个json存入datas
        string[] LoadFiles(string path, string key, Dictionary<string, string> maps, Dictionary<string, string> datas)
        {
            List<string> names = new List<string>();
            TextAsset text;
            // The next number is always the count loaded so far plus one. Loading stops at the
            // first gap: if level3 is missing, level4 and later are never read.
            while ((text = Resources.Load<TextAsset>(path + (names.Count + 1))) != null)
            {
                string name = key + (names.Count + 1);
                SimpleJson.JsonObject json = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(text.text);
                // The Map rows are joined with newlines, the layout LoadLevelUsingStr splits
                // again.
                maps[name] = string.Join("\n", json.GetJsonArray("Map"));
                datas[name] = text.text;
                names.Add(name);
            }
            return names.ToArray();
        }

        /// <summary>
        /// GetLevelData and GetH_BallData return map text, while GetBattleData and
        /// GetH_BattleGiftData return the whole JSON. An unknown name throws KeyNotFoundException.
        /// </summary>
        public string GetLevelData(string name)
        {
            return mGameData.gameDataDic[name];
        }

        public string GetBattleData(string name)
        {
            return mGameData.gameBattleLevel[name];
        }

        public string GetH_BallData(string name)
        {
            return mGameData.gameH_Battle[name];
        }

        public string GetH_BattleGiftData(string name)
        {
            return mGameData.gameH_BattleGift[name];
        }

        //地图：自上而下每行11格，"."为空，"T"或"T:分数"，T为_tiles序号；最后一行y=7
        public void LoadLevelUsingStr(string map)
        {
            Transform parent = TileLevelParent.transform;
            //删除上一关的图块（含无尽模式图块），并移出父节点，同一帧里复制父节点时不带上它们
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Transform old = parent.GetChild(i);
                old.SetParent(null);
                Destroy(old.gameObject);
            }
            _LevelTran.Clear();
            //先放在未激活的节点下设好分数，挂到父节点上时才执行Awake
            GameObject holder = new GameObject("TileHolder");
            holder.SetActive(false);
            // Blank lines are dropped and rows trimmed. Row r sits at y = rowCount - 1 - r + 7.
            // With three rows, the top row is at y 9 and the last at y 7.
            string[] rows = map.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            for (int r = 0; r < rows.Length; r++)
            {
                // Columns split on any whitespace, and "." cells still count toward x, so gaps
                // keep their place.
                string[] cells = rows[r].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (int x = 0; x < cells.Length; x++)
                {
                    if (cells[x] == ".")
                    {
                        continue;
                    }
                    string[] cell = cells[x].Split(':');
                    // A cell such as "2:15" places _tiles[2] with score 15. A non-number or an
                    // index past the list throws.
                    Transform prefab = _tiles[int.Parse(cell[0])];
                    Transform tile = Instantiate(prefab, holder.transform);
                    // Renaming keeps the prefab name, dropping the "(Clone)" suffix.
                    tile.name = prefab.name;
                    tile.localPosition = new Vector3(x, rows.Length - 1 - r + 7, 0);
                    ChunkCollider chunk = tile.GetComponent<ChunkCollider>();
                    if (chunk != null && cell.Length > 1)
                    {
                        chunk.Score = int.Parse(cell[1]);
                        chunk.UIText.text = cell[1];
                    }
                    // Passing false keeps the local position set above, relative to the new
                    // parent.
                    tile.SetParent(parent, false);
                    _LevelTran.Add(tile);
                }
            }
            // The holder is empty by now, because every tile has moved to the parent.
            Destroy(holder);
        }
    }
}
