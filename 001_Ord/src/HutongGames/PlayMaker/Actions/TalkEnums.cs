/*
 * Enums for a talk window: the speaker's side, facial expression, icon side and window position.
 */
namespace HutongGames.PlayMaker.Actions
{
    public enum TalkBelong
    {
        FRIEND,
        ENEMY,
        OTHER,
    }

    public enum TalkFaceExpression
    {
        NEUTRAL,
        SMILE,
        ANGRY,
        T,
        FUN,
    }

    public enum TalkIconPos
    {
        LEFT,
        RIGHT,
    }

    public enum TalkWindowPos
    {
        UP,
        DOWN,
    }
}
