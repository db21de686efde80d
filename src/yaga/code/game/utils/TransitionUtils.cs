/*
 * Transition direction as +1 or -1 so it can act as a sign, and a one-dimensional transition
 * exposing its value, finish state, direction and in-place reversal.
 */
using DG.Tweening;

namespace yaga.code.game.utils
{
	public enum TransitionDirection
	{
		Forward = 1,
		Backward = -1
	}

	public interface ITransition1D<out T>
	{
		void Reinitialize();
		T Value { get; }
		bool IsFinished { get; }
		
		void ReverseInPlace();
		TransitionDirection Direction { get; }
	}
}
