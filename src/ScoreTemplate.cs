/*
 * Plays a one-second "+score" popup: the label grows from 0 to 1.3, shrinks back to 1, fades out
 * and rises from y 330 to y 660. busy marks the popup as in use, so the pool in LobbyWindow skips
 * it until Recycle clears the flag.
 */
using UnityEngine;

public class ScoreTemplate : MonoBehaviour
{
    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;
    public TweenScale tweenScale;
    public UILabel scoreLabel;
    /// <summary>
    /// Set by Play and cleared 1.01 s later through Recycle and Reset, just after the 1 s fade and
    /// rise have ended.
    /// </summary>
    public bool busy = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Play(int score)
    {
        busy = true;
        scoreLabel.text = "+" + score.ToString();

        tweenScale.from = Vector3.zero;
        tweenScale.to = new Vector3(1.3f, 1.3f, 1.3f);
        tweenScale.duration = 0.3f;
        tweenScale.ResetToBeginning();
        tweenScale.Play(true);
        // The 0.36 s delay lets the 0.3 s grow finish before ScaleSelf shrinks the label back to
        // 1.
        Invoke("ScaleSelf", 0.36f);

        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 1;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.Play(true);

        tweenPosition.from = new Vector3(0, 330, 0);
        tweenPosition.to = new Vector3(0, 660, 0);
        tweenPosition.duration = 1;
        tweenPosition.ResetToBeginning();
        tweenPosition.Play(true);
        Invoke("Recycle", 1.01f);
    }

    void Recycle()
    {
        Reset();
    }

    void ScaleSelf()
    {
        tweenScale.from = new Vector3(1.3f, 1.3f, 1.3f);
        tweenScale.to = Vector3.one;
        tweenScale.duration = 0.3f;
        tweenScale.ResetToBeginning();
        tweenScale.Play(true);
    }

    public void Reset()
    {
        busy = false;
    }
}
