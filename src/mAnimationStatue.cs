public enum mAnimationStatue
{
    PlayForward,
    Stop,
    PlayBack
}
