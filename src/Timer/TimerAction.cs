/*
 * Callback type that TimerManager invokes, receiving the arguments stored with its timer.
 */
namespace BeldeVia.Timer
{
    public delegate void TimerAction(params object[] param);
}
