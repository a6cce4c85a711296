namespace VelleMex.Sound
{
    /// <summary>
    /// Фразы, порядок совпадает с сэмплами браконьера
    /// </summary>
    public enum EnumSoundSay
    {
        Attack, Stand, ComeOver, DoNotHide, WillFindYou, Listen, Tell, Interesting, Destroy, Chicken, Sing, DontTouchMe
    }
}
