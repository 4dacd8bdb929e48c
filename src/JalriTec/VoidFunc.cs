/*
 * The parameterless callback type of OnHit and OnTimeEnd.
 */
namespace JalriTec
{
    public delegate void VoidFunc();
}
