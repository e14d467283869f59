/*
 * Ball kinds; Simple is 0, so it is the default value.
 */
namespace Assets.Scripts.Model
{
    public enum BallType
    {
        Simple,
        Blue,
        Green,
        Red
    }
}
