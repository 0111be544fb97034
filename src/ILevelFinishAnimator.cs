/// <summary>
/// Something UpdateManager can pass input to each frame and ask to animate.
/// </summary>
public interface ILevelFinishAnimator
{
	void ProcessInput ();
	void Animate ();
}
