/*
 * Wraps the Animator on the same GameObject so one clip can be played forward, played backward,
 * rewound or frozen by name. Direction and pause are driven by the sign of the animator float
 * "snSpeed": the play methods set it to 1, the back and rewind methods to -1, and the stop methods
 * to 0. PlayingMode reads that sign back as a mAnimationStatue value. The parameterless overloads
 * act on the inspector-set manimationName.
 */
using UnityEngine;
using UnityEngine.Events;
public class AnimatorHelper : MonoBehaviour {

    public string manimationName;

    private Animator mAnimator;

    AnimatorOverrideController overrideController;

    AnimationClip currentClip;

    mAnimationStatue Statue;

    AnimationEvent aEvent = new AnimationEvent();

    public UnityAction OnAnimationFinish;

    public UnityAction AnimationFunc_1;

    public mAnimationStatue animaStatue
    {
        get { return Statue; }
    }

    public Animator CurentAnimator
    {
        get { return mAnimator; }
    }

    public AnimationClip CurrentClip
    {
        get { return currentClip; }
    }

    void Awake()
    {
        mAnimator = GetComponent<Animator>();

        overrideController = new AnimatorOverrideController();
        overrideController.runtimeAnimatorController = mAnimator.runtimeAnimatorController;

        // Starts frozen: speed 0 until one of the play methods sets a sign.
        mAnimator.SetFloat("snSpeed", 0);
    }

    /// <summary>
    /// Relays to whatever delegate a caller assigned, and does nothing while none is set.
    /// </summary>
    public void OnAnimationClipFinish()
    {
        if(OnAnimationFinish!=null)
            OnAnimationFinish.Invoke();
    }

    public void AnimationFunc1()
    {
        if (AnimationFunc_1 != null)
            AnimationFunc_1.Invoke();
    }

    public  void AnimationPlay(string animationName) {
        mAnimator.SetFloat("snSpeed", 1);
        mAnimator.Play(animationName);
    }
    public void AnimationPlay()
    {
        mAnimator.SetFloat("snSpeed", 1);
        mAnimator.Play(manimationName);
    }
    public void AnimationPlayBack()
    {
        mAnimator.SetFloat("snSpeed", -1);
        mAnimator.Play(manimationName);
    }
  

    public void AnimsToBeginStart(string animationName) {

        mAnimator.SetFloat("snSpeed", -1);
        mAnimator.Play(animationName);
        // Update(0) applies the new state at once without advancing time, so the pose is shown
        // this frame.
        mAnimator.Update(0);
    }
    public  void AnimsToBeginStart()
    {
        
        mAnimator.SetFloat("snSpeed", -1);
        // Layer 0 at normalized time 0, so the clip is at its start before it runs backward.
        mAnimator.Play(manimationName,0,0);
        mAnimator.Update(0);
    }

    public void AnimatorStopALL()
    {
        mAnimator.SetFloat("snSpeed", 0);
    }

    public void AnimatorStop(string animationName) {
        mAnimator.SetFloat("snSpeed", 0);
        mAnimator.Play(animationName);
    }

    public void AnimatorHiddle(){
        mAnimator.enabled = false;
    }

    /// <summary>
    /// Maps the "snSpeed" sign: for example 1 gives PlayForward, 0 gives Stop and -1 gives
    /// PlayBack.
    /// </summary>
    public mAnimationStatue PlayingMode() {
        if (mAnimator.GetFloat("snSpeed") > 0)
        {
            return mAnimationStatue.PlayForward;
        }
        else if (mAnimator.GetFloat("snSpeed") == 0)
        {
            return mAnimationStatue.Stop;
        }
        else
        {
            return mAnimationStatue.PlayBack;
        }
    }
}
