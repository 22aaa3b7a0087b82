/*
 * GameStateManager calls Init on a state's first entry only, then Exit and Enter on each change,
 * and forwards the ticks.
 */
namespace BeldeVia
{
    public interface GameState
    {
        EGameStateType StateType { get; }

        void Init();

        void Destroy();

        void Enter();

        void Exit();

        void Update(float fTick);

        void FixedUpdate(float fTick);

        void LateUpdate(float fTick);

        void OnMessage(Message msg);
    }
}
