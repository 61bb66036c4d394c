namespace BrimeRio.Gamestate
{
    /// <summary>
    /// A state that the StateController runs: a screen, or a state beside the screens.
    /// </summary>
    public interface IState
    {
        void OnActivate();
        void OnDeactivate();
        void Think(float delta);
    }

    /// <summary>
    /// A state that also draws, once for each stage of GameCore.Draw.
    /// </summary>
    public interface IRenderable
    {
        void Render(RenderStage stage);
    }

    // GameCore.Draw renders the stages in this order
    public enum RenderStage
    {
        PREWORLD,
        POSTWORLD,
        PREGUI,
        POSTGUI
    }
}
