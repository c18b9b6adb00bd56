/*
 * Reward popup with four fixed item slots. initAwardTip fills the first itemNum slots from
 * parallel sprite and count arrays and hides the rest. The OK button closes the current panel and
 * plays the "Click" sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAwardTip : BaseView
{
    private Button OkButton;
    public Image[] ItemImages;
    public Text[] ItemText;
    public GameObject[] ItemObjs;

    void Start()
    {
        OkButton = transform.Find("Button").GetComponent<Button>();
        OkButton.onClick.AddListener(() =>
        {
            GameController._instance.pm.CloseCurrentPanel();
            SoundManager.Instance.PlaySoundAudio("Click");
        });
    }
    /// <summary>
    /// 初始化游戏结果界面
    /// </summary>
    /// <param name="itemNum"></param>
    /// <param name="ItemSprite"></param>
    /// <param name="ItemNum"></param>
    public void initAwardTip(int itemNum,Sprite[] ItemSprite,int[] ItemNum)
    {
        // Always walks all four slots. Example: itemNum 2 shows slots 0 and 1 and hides 2 and 3.
        // The arrays need at least min(itemNum,4) entries, and itemNum 4 or more shows every slot.
        for (int i = 0; i < 4; i++)
        {
            if (i < itemNum)
            {
                ItemImages[i].sprite = ItemSprite[i];
                ItemText[i].text = ItemNum[i].ToString();
                ItemObjs[i].SetActive(true);
            }
            else
            {
                ItemObjs[i].SetActive(false);
            }
        }
    }
}
