namespace VelleMex.Sound
{
    /// <summary>
    /// Phrases, in the order of the poacher's samples
    /// </summary>
    public enum EnumSoundSay
    {
        Attack, Stand, ComeOver, DoNotHide, WillFindYou, Listen, Tell, Interesting, Destroy, Chicken, Sing, DontTouchMe
    }
}
