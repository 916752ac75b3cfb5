/*
 * Runs the in-game HUD and game-over panel of a tower level. OnShow takes the DataModel singleton,
 * fills the best-score and level labels, starts the stored level and subscribes to drag, click and
 * model events. OnHide removes exactly those handlers, so the two must stay paired. During play,
 * horizontal mouse drags seen in OnGUI become tower rotations, and each score event shows a pooled
 * popup and moves the progress bar. The game-over event stops input, saves the best score and
 * offers either revival or the next level, and the start, restart and revival buttons reset the
 * panels and call back into the model.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LobbyWindow : BaseWindow
{
    public GameObject moveTrigger = null;//移动或点击的触发按钮
    public GameObject gameOver = null;//游戏结束界面
    public UILabel gameOverTips = null;//游戏结束提示文字
    public GameObject scoreTemplate = null;//分数模板
    public GameObject bestGo = null;//最佳物体
    public UILabel bestValue = null;//最佳分数
    public GameObject completedGo = null;//完成百分比物体
    public UILabel completedValue = null;//完成百分比
    /// <summary>
    /// Fill bar for level progress, set to falledFloor / levelFloor, so 12 of 40 floors gives 0.3;
    /// OnShow and OnRestart set it back to 0.
    /// </summary>
    public UISprite progress = null;
    public UILabel currentLevel = null;//当前关卡标签
    public UILabel nextLevel = null;//下一关卡标签
    public GameObject revival = null;//复活按钮
    public UILabel curentScore = null;//当前分数
    public GameObject coverBg = null;//遮罩物体
    public AudioSource sound = null;//音量控制物体
    /// <summary>
    /// Shown only after a win; OnRestart and OnClickRevival hide it again.
    /// </summary>
    public GameObject nextLevelBack = null;
    /// <summary>
    /// Its TweenAlpha fades in (0 to 1) on start, restart and revival, and fades out (1 to 0) on
    /// game over.
    /// </summary>
    public GameObject scoreBack = null;

    /// <summary>
    /// Degrees of rotation per pixel of horizontal drag; a 10-pixel drag to the right gives
    /// SetRotation(-3).
    /// </summary>
    const float moveSensitivity = 0.3f;
    DataModel model = null;
    /// <summary>
    /// Result of the last game over; OnRestart hands it to StartGame and clears the shown score
    /// only when it is false.
    /// </summary>
    bool win = false;
    LevelConfig config = null;
    /// <summary>
    /// Both are looked up by scene path in OnShow; ball is moved to the origin on a loss, and
    /// diedBall on restart and revival.
    /// </summary>
    GameObject ball = null;
    GameObject diedBall = null;

    #region base
    public override void OnShow()
    {
        base.OnShow();

        // Taken first because the labels, StartGame and the subscriptions below all read it.
        this.model = SingleInstance<DataModel>.Instance;

        coverBg.SetActive(true);
        completedGo.SetActive(false);
        bestGo.SetActive(true);

        bestValue.text = "最佳:" + model.bestScore.ToString();
        currentLevel.text = model.currentLevel.ToString();
        nextLevel.text = (model.currentLevel + 1).ToString();
        progress.fillAmount = 0f;

        // Passes true as the second argument, where OnRestart passes the last game's result
        // instead.
        model.StartGame(this.model.currentLevel.ToString(), true);

        // Music stays off behind the start cover until OnClickStartGame starts it.
        sound.Stop();
        ball = GameObject.Find("Battle/xiaojingling");
        diedBall = GameObject.Find("Battle/xiaonvhaishibai");

        // Each handler added here is removed in OnHide; a second OnShow without an OnHide between
        // them would register it twice.
        UIEventListener.Get(moveTrigger).onDrag += OnDrag;
        UIEventListener.Get(coverBg).onClick += OnClick;
        model.gameOverDelegate += OnGameOver;
        model.scoreDelegate += OnScoreChange;
        model.afterScoreAniDelegate += AfterScoreChange;
    }

    public override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(moveTrigger).onDrag -= OnDrag;
        UIEventListener.Get(coverBg).onClick -= OnClick;
        model.gameOverDelegate -= OnGameOver;
        model.scoreDelegate -= OnScoreChange;
        model.afterScoreAniDelegate -= AfterScoreChange;
    }
    #endregion

    public void OnRestart()
    {
        TweenAlpha tween = scoreBack.GetComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 1;
        tween.ResetToBeginning();
        tween.Play(true);
        nextLevelBack.SetActive(false);

        diedBall.transform.localPosition = Vector3.zero;
        sound.Play();
        bestGo.SetActive(false);
        completedGo.SetActive(false);
        moveTrigger.SetActive(true);
        gameOver.SetActive(false);
        progress.fillAmount = 0f;

        // On a win, currentLevel was already advanced in OnGameOver before this method runs.
        model.Reset();

        // Both branches set the next-level label the same way; the score label is cleared to 0
        // only after a loss.
        if (win)
        {
            nextLevel.text = (model.currentLevel + 1).ToString();
        }
        else
        {
            curentScore.text = "0";
            nextLevel.text = (model.currentLevel + 1).ToString();
        }

        this.model.StartGame(model.currentLevel.ToString(), win);
        this.currentLevel.text = model.currentLevel.ToString();
    }

    void OnClick(GameObject go)
    {

    }

    /// <summary>
    /// Start button handler; hiding coverBg here is what lets OnGUI turn drags into rotation.
    /// </summary>
    public void OnClickStartGame()
    {
        TweenAlpha tween = scoreBack.GetComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 1;
        tween.ResetToBeginning();
        tween.Play(true);

        // Local lookup that shadows the ball field.
        GameObject ball = GameObject.Find("Battle/xiaojingling");
        ball.GetComponent<Ball>().enabled = true;

        bestGo.SetActive(false);
        completedGo.SetActive(false);
        coverBg.SetActive(false);
        sound.Play();
    }    

    private void OnDrag(GameObject go, Vector2 delta)
    {

    }

    #region tower delegate
    /// <summary>
    /// Popup pool: OnScoreChange takes the first entry whose ScoreTemplate is not busy, and
    /// instantiates a new one only when every entry is busy.
    /// </summary>
    List<GameObject> scores = new List<GameObject>();

    /// <summary>
    /// Raised through model.scoreDelegate, which Tower calls after each broken floor with
    /// floorScore and sumScore already updated.
    /// </summary>
    void OnScoreChange()
    {
        GameObject temp = null;
        foreach (GameObject s in scores)
        {
            if (s.GetComponent<ScoreTemplate>().busy)
                continue;

            temp = s;
            break;
        }

        if (temp == null)
        {
            temp = NGUITools.AddChild(gameObject, scoreTemplate);
        }

        temp.SetActive(true);
        // Same start height as ScoreTemplate's position tween, (0, 330, 0).
        temp.transform.localPosition = new Vector3(0, 330, 0);

        ScoreTemplate score = temp.GetComponent<ScoreTemplate>();
        score.Play(model.floorScore);
        curentScore.text = model.sumScore.ToString();
        // The float cast avoids integer division, which would give 0 for 12 / 40 instead of 0.3.
        progress.fillAmount = (float)model.falledFloor / model.levelFloor;

        scores.Add(temp);
    }

    void AfterScoreChange()
    {

    }

    /// <summary>
    /// Raised through model.gameOverDelegate. Hiding moveTrigger and showing gameOver stops input,
    /// and OnGUI also ignores drags while gameOver is active.
    /// </summary>
    void OnGameOver(bool win)
    {
        TweenAlpha tween = scoreBack.GetComponent<TweenAlpha>();
        tween.from = 1;
        tween.to = 0;
        tween.ResetToBeginning();
        tween.Play(true);

        sound.Stop();
        moveTrigger.SetActive(false);
        gameOver.SetActive(true);
        this.win = win;
        if (!win)
        {
            ball.transform.localPosition = Vector3.zero;
            gameOverTips.text = "重新开始";
                
            // Revival is offered only while revivals remain and an ad is ready; one revival is
            // spent as soon as the button is shown.
            if (model.revival > 0 && SingleInstance<AdManager>.Instance.AdIsReady())
            {
                model.revival--;
                revival.SetActive(true);
            }
            else
            {
                revival.SetActive(false);
            }
        }
        else
        {
            // Past the last level play stays on it, so the save below holds a level that exists.
            if (model.currentLevel < SingleInstance<LevelXml>.Instance.levels.Count)
            {
                model.currentLevel++;
            }
            gameOverTips.text = "下一关";
            revival.SetActive(false);
            nextLevelBack.SetActive(true);
        }

        // Keeps the larger of the stored best and this run's total, before Save writes it.
        model.bestScore = model.bestScore > model.sumScore ? model.bestScore : model.sumScore;
        SingleInstance<LocalStoreManager>.Instance.Save();
        bestGo.SetActive(true);
        completedGo.SetActive(true);
        
        bestValue.text = "最佳:" + model.bestScore.ToString();
        // Rounded to a whole percent by the f0 format: 12 of 40 floors gives 30%.
        completedValue.text = "已完成:" + ((float)model.falledFloor / model.levelFloor * 100).ToString("f0") + "%";

    }      
    #endregion


    #region player
    /// <summary>
    /// Pointer positions from IMGUI events; only the x change between drag events is used.
    /// </summary>
    Vector3 lastPos = Vector3.zero;
    Vector3 currentPos = Vector3.zero;

    void OnGUI()
    {
        // No rotation while the start cover or the game-over panel is up.
        if (coverBg.activeSelf || gameOver.activeSelf)
            return;

        if (Event.current.type == EventType.MouseDown)
        {
            lastPos = Event.current.mousePosition;
            currentPos = Event.current.mousePosition;
        }

        if (Event.current.type == EventType.MouseDrag)
        {
            currentPos = Event.current.mousePosition;
            // Example: moving from x 100 to x 110 gives 10, so SetRotation receives -3.
            float angle = currentPos.x - lastPos.x;
            // Zero movement neither rotates the tower nor advances lastPos.
            if (angle > 0 || angle < 0)
            {
                SingleInstance<DataModel>.Instance.SetRotation(-angle * moveSensitivity);

                lastPos = currentPos;
            }
        }
    }
    #endregion

    public void OnClickRevival()
    {
        TweenAlpha tween = scoreBack.GetComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 1;
        tween.ResetToBeginning();
        tween.Play(true);

        // Restarts the ad countdown from the full interval before the ad is shown.
        SingleInstance<AdManager>.Instance.waittingCount = SingleInstance<AdManager>.Instance.adInterval;
        SingleInstance<AdManager>.Instance.ShowAd(true);
        
        nextLevelBack.SetActive(false);

        diedBall.transform.localPosition = Vector3.zero;
        sound.Play();
        bestGo.SetActive(false);
        completedGo.SetActive(false);
        moveTrigger.SetActive(true);
        gameOver.SetActive(false);

        // Unlike OnRestart, model.Reset is not called here, and the progress bar and score label
        // are left as they were.
        this.model.RevivalGame(model.currentLevel.ToString());
    }
}
