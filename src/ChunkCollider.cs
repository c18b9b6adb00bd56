/*
 * Numbered block whose points (Score) fall with each hit and whose colour is shaded by the points
 * left. At zero, the block is switched off and pays out score and, if flagged, a gem. Hits arrive
 * through OnRaycast, which updates the number text, the grid lookup in
 * mGameData.currentLevelSquare and the battle UI. initChunk sets the points and colour for a new
 * round. ResetChunk turns a destroyed block's sprite, colliders and text back on.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Only Normal blocks get hue shading. Boom plays an explosion sound on death. For fixation, hide
/// and show leave the number text alone.
/// </summary>
public enum ColliderSquareType
{
    Normal,
    Boom,
    AddBallNorMal,
    TextFixation,
    fixation,
    switchFixation
}

public class ChunkCollider : BaseCollider
{

    [SerializeField]
    private int mScore;
    public int TotalScore;

    TextMesh uiText;
    TextMesh scoreText;
    [SerializeField]
    private int DesScore;
    [SerializeField]
    private Color totalColor;
    public bool isDiamond;
    private float H;
    private float S;
    private float B;
    private Color hightColor;

    public int Score
    {
        set
        {
            mScore = value;
        }
        get
        {
            return mScore;
        }
    }

    public TextMesh UIText
    {
        get
        {
            if (uiText == null)
                uiText = transform.Find("Text").GetComponent<TextMesh>();
            return uiText;
        }
    }

    /// <summary>
    /// Fixed amount added to mGameData.gainScore for each destroyed block.
    /// </summary>
    private int gainStep=10;

    public bool isSquare = true;
    [SerializeField]
    protected ColliderSquareType squareType = ColliderSquareType.Normal;

    public ColliderSquareType SquareType
    {
        get
        {
            return squareType;
        }
    }

    [HideInInspector]
    public virtual void Awake()
    {
        mboxCollier = GetComponent<Collider2D>();
        // The second Collider2D becomes the trigger collider only in the Battle scene with NewType
        // collision. Elsewhere mboxTriggerCollider falls back to the first Collider2D.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Battle" &&
            GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType
            )
        {
            mboxTriggerCollider = GetComponents<Collider2D>()[1];
        }
        scoreText = transform.Find("Text (1)").GetComponent<TextMesh>();
        // Parks the floating score label off-screen until a kill moves it into place.
        scoreText.transform.position = Vector3.one * -10f;
        if (squareType == ColliderSquareType.Normal)
        {
            ColorInit();
        }
        isDestory = false;
        // Keeps the points the block started with.
        TotalScore = Score;

    }

    private void Start()
    {
        mGameData.squareScore = mScore;
        if (uiText != null)
        {
            // Triangle blocks showing three or more digits get a smaller font.
            if (uiText.text.Length > 2)
            {
                if (transform.name.Contains("Triangle"))
                {
                    uiText.characterSize = 0.05f;

                }
            }
        }
    }

    public override void HideThisCollider()
    {
        base.HideThisCollider();
        if (SquareType != ColliderSquareType.fixation)
            UIText.gameObject.SetActive(false);
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
        if (SquareType != ColliderSquareType.fixation)
            UIText.gameObject.SetActive(true);
    }

    public virtual void initChunk(int score)
    {
        this.mScore = score;
        UIText.text = this.mScore.ToString();
        isDestory = false;
        if (squareType == ColliderSquareType.Normal)
        {
            ColorInit();
        }
        isDiamond = false;
    }

    public virtual void ResetChunk()
    {
        mSprite.enabled = true;
        mboxCollier.enabled = true;
        if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
            mboxTriggerCollider.enabled = true;
        UIText.gameObject.SetActive(true);
    }

    public void ColorInit()
    {
        if (isDiamond)
            return;

        hightColor = new Color(255f / 255f, 216f / 255f, 220f / 255f, 1f);
        H = 353f;
        S = 155f;
        B = 207f;
        // Hue steps down 5 for every full 10 points, starting from 352. For example, Score 47
        // gives tens 4 and H 332. From 150 points up, the hue is clamped to 277.
        int tens = (int)(Score / 10f);
        H = 352 - (5 * tens);
        H = Mathf.Clamp(H, 277f, 353f);
        totalColor = new HSBColor(H / 359, S / 255, B / 255).ToColor();
        this.mSprite.color = totalColor;
    }

    public void Color(float h)
    {
        if (isDiamond)
            return;
        hightColor = new Color(255f / 255f, 216f / 255f, 220f / 255f, 1f);
        // Hue is 353 minus h, and unlike ColorInit it is not clamped.
        H = 353f - h;
        S = 155f;
        B = 207f;
        totalColor = new HSBColor(H / 359, S / 255, B / 255).ToColor();
        this.mSprite.color = totalColor;
    }

    public void ColorChange()
    {
        if (isDiamond)
        {
            totalColor = new Color(1f, 1f, 1f, 1f);
        }
        // After every 10 points of damage, the colour is rebuilt from the current H. H then moves
        // up 5, capped at 353, for the next step.
        if (DesScore >= 10 && !isDiamond)
        {
            DesScore = 0;
            totalColor = new HSBColor(H / 359, S / 255, B / 255).ToColor();
            H += 5;
            H = Mathf.Clamp(H, 277f, 353f);
            this.mSprite.color = totalColor;
        }
        // The highlight tint flashes, and the scheduler puts the shaded colour back 0.01 later.
        this.mSprite.color = hightColor;
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            this.mSprite.color = totalColor;
        }, 0.01f);
        // Once the number is back under three digits, triangle blocks return to size 0.06.
        if (uiText.text.Length < 3)
        {
            if (transform.name.Contains("Triangle"))
            {
                if (uiText.characterSize != 0.06f)
                {
                    uiText.characterSize = 0.06f;
                }
            }
        }
    }

    /// <summary>
    /// Only lowers the points and counts the damage toward the next colour step; colour change,
    /// destruction and scoring happen only in OnRaycast.
    /// </summary>
    public void OnHitCompositeCollider(int dmg)
    {
            SoundManager.Instance.PlayBrickAudio();
        mScore -= dmg;
        DesScore += dmg;
        UIText.text = mScore.ToString();
    }

    public override void OnRaycast(int atk)
    {
        // Destroyed blocks and blocks above row 12 ignore hits.
        if (isDestory)
        {
            return;
        }
        if (Pos_y > 12)
        {
            return;
        }
        SoundManager.Instance.PlayBrickAudio();
        mScore -= atk;
        DesScore += atk;
        UIText.text = mScore.ToString();
        if (squareType == ColliderSquareType.Normal)
        {
            ColorChange();
        }

        // Points can drop below zero when atk is larger than what is left; any value at or below
        // zero destroys the block.
        if (mScore <= 0)
        {
            if (squareType == ColliderSquareType.Boom)
            {
                SoundManager.Instance.PlayBoomAudio();
            }
            // The grid key is "x_y" built from the local position, the same form Judge looks up.
            if (mGameData.currentLevelSquare.ContainsKey(transform.localPosition.x + "_" + transform.localPosition.y))
            {
                mGameData.currentLevelSquare.Remove(transform.localPosition.x + "_" + transform.localPosition.y);
            }

            GameController._instance.mapRoot.CreateBoom(transform.position);
            mSprite.enabled = false;
            mboxCollier.enabled = false;
            if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
                mboxTriggerCollider.enabled = false;
            UIText.gameObject.SetActive(false);
            isDestory = true;

            #region [Score]
            // gainScore grows by 10 with each kill, and the grown value is added to CurrentScore.
            // Starting from gainScore 0, three kills add 10, 20 and then 30.
            mGameData.gainScore += gainStep;
            mGameData.CurrentScore += mGameData.gainScore;
            scoreText.transform.localPosition = Vector3.zero;
            scoreText.text = mGameData.gainScore.ToString();
            // The label floats up to local y 1 over 0.5 and is parked off-screen again when the
            // move completes.
            scoreText.transform.DOLocalMove(new Vector3(scoreText.transform.localPosition.x, 1f, -10f), 0.5f).OnComplete(() =>
              {
                  scoreText.transform.position = Vector3.one * -10f;
              });
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                PanelManager.instance.uiBattle.ShowScore();
                PanelManager.instance.uiBattle.ShowStarScroll();
            }

            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                PanelManager.instance.uIH_Battle.ShowScore();
                PanelManager.instance.uIH_Battle.ShowStarScroll();
            }

            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                PanelManager.instance.uILoopBattle.ShowScore();
                PanelManager.instance.uILoopBattle.ShowStarScroll();
            }

            #endregion

            #region [Gem]
            if (isDiamond)
            {
                GameController._instance.mapRoot.GemFallDownEffectFunc(transform.localPosition);
                GameController._instance.mapRoot.diamondCount++;
            }

            #endregion

            HideThisCollider();
        }
    }

    public void ShowEffect()
    {
    }
}
