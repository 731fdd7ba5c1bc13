/// <summary>
/// A scene's root component as SceneManager drives it: Begin when it is shown, End before it is
/// hidden, FadeComplete once the fade-out has uncovered it.
/// </summary>
public interface IScene
{
	void Begin();
	void End();
	void FadeComplete();
}
