/*
 * Trigger kinds: none, jump or crouch, with None as the default.
 */
namespace JalriTec
{
    public enum TriggerTypes
    {
        None,
        Jump,
        Crouch
    }
}
